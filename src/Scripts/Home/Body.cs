/*
 * Registers itself as RefManager.body and cross-fades two background images. ChangeBG sets the
 * target opacity of bg1. Each Update moves bg1 one step of 0.01 toward that target and gives bg2
 * the complementary opacity, so exactly one background shows at the end.
 */
using UnityEngine;
using Scripts.Manager;
using UnityEngine.UI;

namespace Scripts.Home
{
    public class Body : MonoBehaviour
    {
        #region Publick Field
        public Image bg1;
        public Image bg2;
        #endregion

        #region Private Field
        /// <summary>背景纹理</summary>
        private Texture2D lineTex;
        #endregion

        #region Property

        #endregion

        #region LifeStyle
        private void Awake()
        {
            RefManager.body = this;
        }
        void Start()
        {
        }
        #endregion

        #region Public Func
        public void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
        {
            pointA.x = (int)pointA.x;
            pointA.y = (int)pointA.y;
            pointB.x = (int)pointB.x;
            pointB.y = (int)pointB.y;
            if (lineTex == null)
            {
                lineTex = new Texture2D(1, 1);
            }
            Color savedColor = GUI.color;
            GUI.color = color;

            Matrix4x4 savedMatrix = GUI.matrix;
            float angle = Mathf.Atan2(pointB.y - pointA.y, pointB.x - pointA.x) * 180 / Mathf.PI;
            GUIUtility.RotateAroundPivot(angle, pointA);
            GUI.matrix = savedMatrix;
            GUI.color = savedColor;
        }
        float bg1Alpha = 1;
        float targeAlpha = 1;
        /// <summary>
        /// The integer becomes the opacity target as given: 1 shows bg1 and 0 shows bg2.
        /// </summary>
        public void ChangeBG(int targeIsBg1)
        {
            targeAlpha = targeIsBg1;
        }
        void Update()
        {
            if (bg1Alpha != targeAlpha)
            {
                if (bg1Alpha > targeAlpha)
                {
                    // The step is per frame, not per second. A full switch from 1 to 0 takes 100
                    // frames, and Max/Min stop it exactly on the target.
                    bg1Alpha = Mathf.Max(bg1Alpha - 0.01f, targeAlpha);
                }
                else
                {
                    bg1Alpha = Mathf.Min(bg1Alpha + 0.01f, targeAlpha);
                }
                Color c = Color.white;
                c.a = bg1Alpha;
                bg1.color = c;
                c.a = 1 - bg1Alpha;
                bg2.color = c;
            }
        }
        #endregion

        #region Private Func
        #endregion
    }
}
