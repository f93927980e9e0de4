/*
 * Stores a popup's content object; InitData returns the same instance so calls can be chained.
 */
using UnityEngine;
using Scripts.Manager;

public class Popup : MonoBehaviour {

    public GameObject contentObj;

    private RectTransform _rtf;


    public Popup InitData(GameObject contentObj,GameObject fatherObj = null) {

        this.contentObj = contentObj;
        return this;
    }
}
