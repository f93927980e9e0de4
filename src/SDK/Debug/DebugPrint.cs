/*
 * Empty MonoBehaviour in the SDK.Debug namespace, with no members.
 */
using UnityEngine;

namespace SDK.Debug
{
	public class DebugPrint : MonoBehaviour {


	}
}
