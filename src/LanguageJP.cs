/*
 * Holds the game's Japanese UI text as public static fields on one static class, grouped by
 * screen: headers, shop, library, popups, quest and boss results, prefilled tweet bodies, review
 * prompts, tutorial lines, push notification bodies, a list of 42 death reasons (indices 0 to 41)
 * and level-up dialogue per rank. Nothing here formats or selects text. Callers read a field and
 * fill any {n} placeholders themselves. The fields are not readonly, so any code can reassign one
 * and every later reader sees the new value.
 */
using System.Collections.Generic;

public static class LanguageJP
{
	///////////////////
	//Home
	//////////////
	public static string Home_Header_Txt = "ホーム";
	public static string Shop_Header_Txt = "ショップ";
	public static string Lib_Header_Txt = "ずかん";
	/// <summary>
	/// Ends with a full-width space, so a rank value appended directly after it is set apart
	/// without the caller adding a separator.
	/// </summary>
	public static string Header_Rank_Txt = "ランク　";
	///////////////
	//Shop
	//
	//////////////
	public static string Shop_Popup_Buy_Desc_Txt = "{0}買いますか？";
	/// <summary>
	/// The newline after slot 0 puts the unlocked name on its own line, above the action text.
	/// </summary>
	public static string Shop_Popup_Unlock_Desc_Txt = "{0}\nをアンロックします。";

	public static string Shop_Page_Item_Txt = "アイテム";
	public static string Shop_Page_Event_Txt = "クエスト";

	/// <summary>
	/// Slot 0 is the remaining count, shown inside full-width parentheses; passing 3 gives （あと3個）.
	/// </summary>
	public static string Shop_Item_Last_Txt = "（あと{0}個）";
	public static string Header_PointName_Txt = "所持金";
	/// <summary>
	/// Slot 0 is a generation number placed before 代目, so 2 renders as 2代目.
	/// </summary>
	public static string Header_CountName_Txt = "{0}代目";
	//////////////
	//ライブラリライブラリ
	//
	//////////////
	public static string Lib_Title_Txt = "勇者の戦績";
	/// <summary>
	/// Needs six arguments. {0} and {1} sit before 月 and 日 as month and day, {3} before 代目 as the
	/// generation, and {5} before に勝利 as what was beaten. The two trailing newlines leave a blank
	/// line after each record.
	/// </summary>
	public static string Lib_Boss_Time_Win_Txt = "{0}月{1}日 {2} {3}代目{4} {5}に勝利\n\n";
	public static string Lib_Boss_Time_Lose_Txt = "{0}月{1}日 {2} {3}代目{4} {5}\n\n";
	/// <summary>
	/// Takes only three arguments and breaks the line after the date, so its layout differs from
	/// the win and lose variants above.
	/// </summary>
	public static string Lib_Boss_Time_None_Txt = "{0}月{1}日\n{2}\n";

	public static string Popup_Lib_Close_Txt = "閉じる";
	public static string Popup_Lib_Twitter_Txt = "ツイート";
	///////////////
	//Popup
	//////////////
	public static string Popup_Boss_Appeared_Txt = "ボスが出現したゾ！";
	/// <summary>
	/// Five arguments: {0} month, {1} day and {2} hour are tied to 月, 日 and 時, {3} comes before に勝利
	/// and {4} before の経験値. The lose variant below keeps the same first four slots but has no
	/// fifth.
	/// </summary>
	public static string Popup_Boss_Appeared_Win_Txt = "{0}月{1}日{2}時 {3}に勝利 {4}の経験値をもらった！\n";
	public static string Popup_Boss_Appeared_Lose_Txt = "{0}月{1}日{2}時 {3}に敗北 勇者は剣士に戻った！\n";

	public static string Popup_Event_OK_Btn_Txt = "挑戦する！";
	public static string Popup_Event_AD_Btn_Txt = "広告を見て回復";
	public static string Popup_Event_Close_Btn_Txt = "戻る";
	/// <summary>
	/// Slot 0 is printed before a literal %, so pass the percentage itself: 75 shows 成功率：75%, while
	/// a fraction such as 0.75 would show 0.75%.
	/// </summary>
	public static string Event_Item_Pro_Txt = "成功率：{0}%";
	public static string Event_Empty_Title_Txt = "クエストアンロックはこちら";
	public static string Event_Empty_Btn_Txt = "解放";
	public static string Event_Warning_Txt = "成功したら経験値とお金をがっぽりもらえるゾ！失敗すると剣士に戻っちゃうゾ！";
	public static string Event_Warning_NoEvent_Txt = "クエストをアンロックしよう。今できるクエストがないみたい";

	public static string Event_Result_OKBTN_Txt = "進む";
	public static string Event_Result_Win_Title_Txt = "★クエストクリア！★";
	public static string Event_Result_Lose_Title_Txt = "★お悔やみ申し上げます★";

	public static string Boss_Result_Win_Title_Txt = "★★YOU WIN!!★★";
	public static string Boss_Result_Lose_Title_Txt = "GAME OVER";
	public static string Boss_Result_Win_Desc_Txt = "ボス撃破！！ツイートすると、フィーバーモードに突入するぞ！※1日2回マデ";
	/// <summary>
	/// Slot 0 is followed directly by text with no separator, so any spacing or line break must be
	/// part of the argument.
	/// </summary>
	public static string Boss_Result_Lose_Desc_Txt = "{0}ツイートしたらフィーバーモード突入！※1日2回マデ";
	/// <summary>
	/// The Unity rich-text color tags only turn red in a text component with rich text enabled. The
	/// three colon-separated slots get no padding here, so a value of 5 prints as 5 rather than 05
	/// unless the caller pads it.
	/// </summary>
	public static string Event_Item_WaitTime_Txt = "<color=red>回復まで {0}:{1}:{2}</color>";

	public static string Event_Time_Clear_Txt = "広告を見て待ち時間を短縮しますか？";

	public static string Popup_Level_Up_Txt = "★勇者が進化した！！★";
	public static string Popup_Level_Up_Desc_Txt = "オメデトウ！勇者が{0}に進化したぞ！\nツイートしたらフィーバーモード突入！※1日2回マデ";

	public static string Popup_Point_NG_Title_Txt = "注意";
	public static string Popup_Point_NG_Ms_Txt = "Goldが足りないぞ！";

	public static string Popup_Twitter_Title_Txt = "Twitter";
	public static string Popup_Twitter_Cancle_Txt = "キャンセル";
	public static string Popup_Twitter_Post_Txt = "投稿";
	public static string Popup_TapCountUp_Desc_Txt = "おお、{0}回！\n最高HIT記録更新じゃ！\nフィーバーモード突入！";
	public static string Popup_TapCountUp_Twitter_Txt = "最高HIT記録更新！\ntweetしますか？";
	///////////
	//ツイート
	//////////
	public static string Popup_Twitter_Lib_DefStr_Txt = "{0} market://details?id=com.vallevel.heroes #あの勇";
	public static string Popup_Twitter_LevelUp_DefStr_Txt = "勇者が{0}に進化したよ！！みんなも一緒に遊ぼう！ヾ(*・∀・)/ market://details?id=com.vallevel.heroes #あの勇";
	public static string Home_Twitter_DefStr_Txt = "冒険始めてから今まで【{0}回】転生したやで！w みんなも一緒に遊ぼう！ヾ(*・∀・)/ market://details?id=com.vallevel.heroes #あの勇";
	public static string Popup_Twitter_Event_Win_DefStr_Txt = "{0}を撃破した！！みんなも一緒に冒険しようヾ(*・∀・)/ market://details?id=com.vallevel.heroes #あの勇";
	/// <summary>
	/// The only tweet body with two slots: {0} is the one fought, and {1} is text that follows the
	/// fight.
	/// </summary>
	public static string Popup_Twitter_Event_Lose_DefStr_Txt = "{0}と戦ったあと、{1}w みんなも一緒に冒険しようヾ(*・∀・)/ market://details?id=com.vallevel.heroes #あの勇";
	public static string Popup_Twitter_TapCountUp_DefStr_Txt = "最高HIT記録更新！{0}回！ market://details?id=com.vallevel.heroes #あの勇";


	/////////////
	//
	//     評価
	//
	////////////////
	public static string Common_Yes_Txt = "はい";
	public static string Common_No_Txt = "いいえ";
	public static string Popup_Preview_Tutorial_Desc_Txt =  "プレイしてくれてうれしいぞい。\nお主、これも何かの縁じゃ。\nレビューしてくれるかな？";
	public static string Popup_Preview_Desc_Txt =  "順調ぢゃな。\n\nプレイ感想をきかせてほしいの。\n\nレビューしてくれるかな？";

	//////////////
	//TUTORIAL
	//
	//
	//
	//
	//////////////
	public static string Tutorial_0_1_Txt =  "世界が平和に治められていたのも今は昔。\n邪悪なる暗黒神の出現により、\n各地ではモンスター達が跳梁跋扈。\n世界は終末の様相を呈していた。\nそして、ひとつののどかな村でも\n平穏が混沌の渦に飲まれようとしていた。\n加速度的に深まる闇。\n絶望し立ち尽くす村びとたち。\n村の平和を取り戻すため、\n名もなきひとりの少年が今旅立とうとしていた・・・";
	public static string Tutorial_1_1_Txt =  "チュートリアルの始まりじゃ。";
	public static string Tutorial_1_2_Txt =  "勇者は自動で攻撃するぞ！";
	public static string Tutorial_1_3_Txt =  "タップしても倒すことができるぞい。";
	public static string Tutorial_2_1_Txt =  "ほら、経験値が増えてるじゃろ。\nこの調子じゃ。";
	public static string Tutorial_3_1_Txt =  "おっと、早速ボスがお出ましじゃな。";
	public static string Tutorial_3_2_Txt =  "お？？？";
	public static string Tutorial_4_1_Txt =  "なななんとーーー！\nいにしえより伝わる言葉でいうと、";
	public static string Tutorial_4_2_Txt =  "おお　ゆうしゃよ！\nしんでしまうとは　なさけない…。";
	/// <summary>
	/// Fields are named by tutorial step and line. Extra segments such as 4_2_1 mark lines that
	/// fall between 4_2 and 4_3.
	/// </summary>
	public  static string Tutorial_4_2_1_Txt =  "・・・・・・・・・・・・";
	public static string Tutorial_4_3_Txt =  "お主には失望したヨ。\n冒険はここでおしまいじゃ。";
	public static string Tutorial_4_4_Txt =  "また会おう。";
	public static string  Tutorial_4_5_Txt =  "THE END";
	public  static string Tutorial_4_5_1_Txt =  "・・・・・・・・・・・・";
	public static string Tutorial_4_6_Txt =  "というのはウソじゃw";
	public static string Tutorial_4_7_Txt =  "お主には後継者がおったようじゃ。\n転生して2代目に引き継がれたぞ。";
	public static string Tutorial_4_8_Txt =  "冒険を続けよう。";
	public static string Tutorial_4_9_Txt =  "そうそう、進化についてまだ説明してなかったの。";
	public static string Tutorial_4_9_1_Txt =  "一定の経験値と、進化に必要なアイテムを揃えると\nなんと進化してランクがあがるのじゃ。";
	public static string Tutorial_4_9_2_Txt =  "ランクがあがって経験値を最大までためると\nアイテムをアンロックできるようになるぞ。";
	public static string Tutorial_4_10_Txt =  "ショップからアイテムをアンロックすると\nバトル画面で降ってくるから、タップして集めよう！";
	public static string Tutorial_4_11_Txt =  "必要な数だけ集めると勇者は進化するぞ！";
	public static string Tutorial_4_12_Txt =  "もしお主が死んでしまっても\n一度進化したことのあるランクへは\n経験値をためるだけで自動で進化するから、";
	public static string Tutorial_4_12_1_Txt =  "死んでしまっても安心じゃ（？）";
	public static string Tutorial_4_12_2_Txt =  "ガンガン転生しよう！";
	public static string Tutorial_4_13_Txt =  "それと転生したら「勇者の血統」が発動するぞ。\n「勇者の血統」とは、死ねば死ぬほど\n勇者が強くなるシステムなんじゃ。";
	public static string Tutorial_4_14_Txt =  "代数を重ねるたびに経験値も動くスピードも増えるから、さくさく進化できるようになるぞ。\n死ぬことを恐れるな〜！o(^o^)o";
	public static string Tutorial_4_15_Txt =  "ボスを見つけたら連打すれば\n死なずに済むからの。\n見つけたらすぐに退治じゃ。";
	public static string Tutorial_4_16_Txt =  "あとはクエストじゃな。\nショップをタップしてみよう。";
	public static string Tutorial_5_1_Txt =  "クエストをアンロックしてみよう。";
	public static string Tutorial_6_1_Txt =  "さっそくアンロックしたクエストをやってみるのじゃ。";
	public static string Tutorial_7_1_Txt =  "タップしてみよう。";
	public static string Tutorial_8_1_Txt =  "おお！おめでとうなのじゃ。\nボスに勝つと経験値とGoldがもらえるぞい！";
	public static string Tutorial_8_2_Txt =  "負けると死んでしまうけどな(笑) \nまぁ後継者がおるから大丈夫じゃ。";
	public static string Tutorial_8_3_Txt =  "おっと、経験値ゲージがいっぱいになったようじゃ。進化できるぞ！\nさあショップでアイテムをアンロックじゃ。";
	public static string Tutorial_9_1_Txt =  "アイテムをタップして集めよう。";
	public static string Tutorial_10_1_Txt =  "見事勇者が進化したぞ！\nオメデトウ！";
	public static string Tutorial_10_2_Txt =  "これでお前も一人前の勇者じゃな。\nこれはわしからのプレゼントじゃ。";
	public static string Tutorial_11_1_Txt =  "旅の幸運を祈っておるぞ(^-^)/";
	public static string Tutorial_12_1_Txt =  "そうそう、ボスはゲームを起動していない時にも出現するのじゃ。\nアンロックしたクエストのボスが出現するぞい。";
	public static string Tutorial_12_2_Txt =  "お主の見てないところでも勝ったり負けたりして、代を紡いでいるのじゃ。";
	public static string Tutorial_12_3_Txt =  "感動的じゃな。";
	public static string Tutorial_12_4_Txt =  "それとずかんではお主の子孫たちが死んだ理由が記録されているから見てみるとよいぞ。";
	public static string Tutorial_12_5_Txt =  "ボスに負けたから死ぬわけじゃないようじゃな・・・・。\nまあ、難しいことは考えない方がよいな。";
	public static string Tutorial_12_6_Txt =  "ま、その間にもGoldが溜まるから放っておいてもいいのじゃ。\nとはいえ死にたくないときもあろう。";
	public static string Tutorial_12_7_Txt =  "ボスの攻撃を防げる便利なアイテムがあるからさっそく買ってみよう。";
	public static string Tutorial_14_1_Txt =  "オートエリクサーをタップするのじゃ。";
	public static string Tutorial_14_2_Txt =  "これでいつボスがきても安心じゃな。";
	/// <summary>
	/// The 500G amount is literal text; nothing in this class ties it to the gold that is actually
	/// granted.
	/// </summary>
	public static string Tutorial_15_1_Txt =  "500Gをゲットしました！";

	//////////////
	//プッシュ通知
	//
	//
	//
	//
	//
	//////////////
	public static string LevelUpID = "経験値がいっぱいになったよ！\nアイテムを集めて勇者を進化させよう！";
	public static string EventID = "イベントが回復したよ！";
	/// <summary>
	/// Slot 0 is the generation count, placed directly before 代.
	/// </summary>
	public static string DeathCount = "勇者が{0}代になったよ！一緒に遊ぼう！";
	public static string ItemID1 = "オートエリクサーが残り1個になったよ！\nボスが来る前に補充しよう！";
	public static string ItemID2 = "ボスが出現したぞ！倒しにいこう！";

	//////////////
	//資料
	//
	//
	//
	//
	//
	//
	/////////

	public static List<string> Boss_Fail_Reason = new List<string>{

		"借金取りにどつき回されて死亡…。",
		"階段の前を歩くおばさんが持つ傘に刺されて死亡。",
		"通りがかりの人にいきなり腹パンされて死亡。",
		"死にかけのセミがのどに詰まって死亡…え…。",
		"虫歯が悪化して死亡。",
		"拾い食いして食あたりで死亡。",
		"飲み過ぎて吐いた寝ゲロが喉に詰まって窒息死。",
		"味方の魔導士に魔物もろともふっとばされて死亡。",
		"ドラゴンに踏み潰されて即死。",
		"死霊と遭遇してショック死した…。",
		"風邪をこじらせて薬代もなく衰弱死…。",
		"移動中の船から落ちて溺死…。",
		"ライバルに姫を奪われてしまい絶望→死亡…！",
		"戦いの果てにボロボロの姿になったところを魔物と誤認されて撲殺される…。",
		"決闘に向かう直前にバナナの皮に滑って死亡！",
		"熊用の罠にかかって失血死！",
		"河川敷を自転車押しながら下校する高校生カップルに轢き殺される。",
		"10年ぶりに海にいって日焼けし過ぎて死亡！",
		"夢の中の人と幸せ生活始めたら、現実が死亡した…。",
		"鏡の中の自分と喧嘩して死亡！",
		"イヤホンの音が大きすぎて死亡。",
		"急に落ちてきた隕石の下敷きになって死亡！",
		"一番好きなカツラの毛が抜けてショック死。",
		"酔った勢いでプロポーズしたらあっさり断られてかな死ぃ。",
		"巨乳に埋もれて幸せのうちに窒息死！",
		"ストールをきつく巻きすぎて窒息死！",
		"長年遊んだネトゲのデータが吹っ飛んでくぁwせdr。",
		"タンスの角に小指ぶつけて死亡！",
		"彼女に振られたショックで死亡…！",
		"パンを咥えたまま走ってたら角で力士とぶつかって死亡！",
		"実は結構いい年だったので寿命がきて天に召された。",
		"過労死。。。。。。。。。",
		"とあるノートに名前を書かれて死亡！",
		"アクロバットな寝相でベッドから転落死…！",
		"降ってきた鳥の糞が実は小型爆弾で死亡…！",
		"うれ死、恥ずか死…！",
		"突然床が抜けて転落死…！",
		"ネット環境がなくてストレス死…。",
		"自分の出生の秘密を知ってしまって世を儚み死…！",
		"勇者の本名を誰も知らなくて悲しみのあまり死亡…。",
		"目の前でカップルにイチャイチャされて発狂死！",
		"豆腐の角に頭をぶつけて死亡！w"
	};

	/// <summary>
	/// Keyed by rank as the strings "2" through "7", so an integer rank must go through ToString
	/// before lookup. There is no entry for 1 or above 7: there the indexer throws
	/// KeyNotFoundException and TryGetValue returns false. Each value is an ordered list of four or
	/// five dialogue lines.
	/// </summary>
	public static Dictionary<string, List<string>> Level_Up_Txt = new Dictionary<string, List<string>>
	{
		{
			"2"  
			,new List<string>
			{
				"ほほう…。",
				"もうそこまで進化しおったか…。",
				"冒険楽しんでるようじゃのw",
				"いまの、お主。",
				"次元の彼方へ行ってしまいそうだのうw"
			}
		},
		{
			"3"  
			,new List<string>
			{
				"その槍めっちゃイカしとるの(笑)",
				"敵をまっぷたつにしそうな勢いじゃ。",
				"必殺技を返されそうな……。",
				"この調子でがんばるのじゃぞ。"
			}
		},
		{
			"4"  
			,new List<string>
			{
				"お主…大分強そうになってきたのう…。",
				"なんか近寄り難いというか…………。",
				"まぁなんでもないわいw",
				"……そうそう。いま何代目じゃ？",
				"随分と長い付き合いになってきたの。"
			}
		},
		{
			"5"  
			,new List<string>
			{
				"ひッ！",
				"誰じゃ…。",
				"おお！お主であったか！w",
				"わしちょっと引いてしまったぞいw",
				"堕天使になり世界を救うというのかネ？"
			}
		},
		{
			"6"  
			,new List<string>
			{
				"ひいいいいいい。",
				"お主よ、どこへ行ってしまうのじゃ…。",
				"わしの声はもう届かぬか・・・・・。",
				"もう頑張らなくてもよいのじゃぞToT"
			}
		},
		{
			"7"  
			,new List<string>
			{
				"おおwお主なにがあったww",
				"…なんだか色々吹っ切れたような顔をしておるの。w",
				"随分と長い間戦っておったようじゃが",
				"世界は救えそうかの…？"
			}
		}
	};


}
