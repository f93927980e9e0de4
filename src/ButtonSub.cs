using UnityEngine.UI;

/// <summary>
/// The footer's home button; a Button wherever one is asked for.
/// </summary>
public class ButtonSub : Button
{
}
