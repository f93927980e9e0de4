/*
 * Static table mapping string keys to ordered lists of sprite resource names, the shape
 * AddAnimSprite takes.
 */
namespace Scripts.Common.Anim{
/// <summary>
/// Anim sprite lists. 存放动画所需的图片，不要放在其他地方面
/// </summary>
public class AnimSpriteLists {
	/// <summary>
	/// Each list is one shared static instance, so passing it straight to AddAnimSprite lets the
	/// frame step empty it for every later user.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> heroStandBys = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>() {
		{"1", new System.Collections.Generic.List<string>{"attack/002Swordsman03", "Vallevel/002Swordsman02", "Vallevel/002Swordsman01"}},
		{"2", new System.Collections.Generic.List<string>{"Vallevel/002Swordsman03", "Vallevel/002Swordsman02", "Vallevel/002Swordsman01"}},
		{"3", new System.Collections.Generic.List<string>{"Vallevel/002Swordsman03", "Vallevel/002Swordsman02", "Vallevel/002Swordsman01"}},
		{"4", new System.Collections.Generic.List<string>{"Vallevel/002Swordsman03", "Vallevel/002Swordsman02", "Vallevel/002Swordsman01"}}
	};
}
}
