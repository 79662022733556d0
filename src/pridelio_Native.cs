/*
 * Exposes a static bridge from Unity C# to the Java class cn.pridelio.Wrapper, which decides
 * whether features such as more-games, video, sharing, daily gifts, restore, quit, disclaimer,
 * announcement and subscription are shown, and carries out those actions along with banner and
 * interstitial ads, purchases and picture saving. Each method opens its own AndroidJavaClass
 * handle, makes one CallStatic call and disposes the handle when the using block ends, so no
 * handle is shared between calls and callers need no set-up step. The boolean queries copy the
 * Java answer into a private static field and then return that field.
 */
using UnityEngine;


/// <summary>
/// Holds only static members, so callers never create an instance; the flag fields below start
/// false and change only when their query method runs.
/// </summary>
public class pridelio_Native
{

	//YG国内接口：
	private static bool isShowEgame = false;
	//更多游戏接口：
	private static bool isShowMore = false;
	//判断是否可以看视频
	private static bool isShowVideo = false;
	//判断是否可以展示分享的按钮 开启分享指定以后才会生效
	private static bool isShowShare = false;
	//每日礼包
	private static bool isShowDaily = false;
	//收回购买
	private static bool isRestore = false;
	//退出按钮
	private static bool isShowExit = false;
	//判断是否展示免责声明
	private static bool isShowMianze = false;
	//判断是否显示公告
	private static bool isShowNotice = false;
	//判断是否显示微信订阅按钮
	private static bool isShowWxDingyue=false;
	//判断是否有去广告
	private static bool ishaveAd = false;
	//判断从有大钻石
	private static bool ishaveBigZuan = false;
	/// <summary>
	///判断是否点击更多游戏
	/// </summary>
	public static bool IsMoregame()
	{
		// The class is looked up again on every call and released by using, so the Java side must
		// be loaded each time this runs; nothing is kept between calls.
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			// The field is overwritten on each call, so the value returned is always the fresh
			// Java answer, never one from an earlier call.
			isShowMore = jc.CallStatic<bool> ("canShowMoreGame");
		}
		return isShowMore;
	}



	/// <summary>
	///判断开启征税是否可以生效
	/// </summary>
	public static bool IsEgame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowEgame = jc.CallStatic<bool> ("canShowEgame");
		}
		return isShowEgame;
	}



	/// <summary>
	///判断是否点击视频按钮
	/// </summary>
	public static bool IIsVideo()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowVideo = jc.CallStatic<bool> ("canShowVideo");
		}
		return isShowVideo;
	}

	/// <summary>
	///判断是否点击分享按钮
	/// </summary>
	public static bool IIsShare()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowShare = jc.CallStatic<bool> ("canShare");
		}
		return isShowShare;
	}

	/// <summary>
	///判断是否显示每日礼包
	/// </summary>
	public static bool IIsdaily()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowDaily = jc.CallStatic<bool> ("IsShowdaily");
		}
		return isShowDaily;
	}



	/// <summary>
	/// 显示更多游戏
	/// </summary>
	public static void Moregame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShowMoreGame");
		}
	}

	/// <summary>
	/// 播放视频
	/// </summary>
	public static void showVideo()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("showVideo");
		}
	}



	/// <summary>
	/// 初始化上报
	/// </summary>
	public static void InitTracker()
	{
		
	}

	/// <summary>
	/// 显示广告
	/// </summary>
	public static void ShowAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShowBannerAD");
		}
	}

	/// <summary>
	/// 影藏广告
	/// </summary>
	public static void HideAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("HideBannerAD");
		}
	}
	/// <summary>
	/// 分享
	/// </summary>
	public static void Share(int picname)
	{
		// The path is built from Unity's per-app writable folder plus a fixed file name, the same
		// file LocalsavePicture uses.
		var path = Application.persistentDataPath + "/screenShot.png";

		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			// The Java Share method is called with no arguments, so it gets neither picname nor
			// path from here.
			jc.CallStatic("Share");
		}
	}

	/// <summary>
	///文字分享
	/// </summary>

	public static void ShareText()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShareText");
		}
	}


	/// <summary>
	/// 照片本地增加
	/// </summary>
	public static void LocalsavePicture(int picname)
	{
		// For example, a persistent data folder of /data/app/files gives
		// /data/app/files/screenShot.png; picname does not change this name.
		var path = Application.persistentDataPath + "/screenShot.png";
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			Debug.Log("保存那个照片" + path);
			// The full path string is passed to Java as its only argument, so whatever picture is
			// saved is read from that fixed file.
			jc.CallStatic("IsavePicture", path);
		}
	}



	/// <summary>
	/// 收回购买
	/// </summary>
	public static bool isShowRestore()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isRestore = jc.CallStatic<bool> ("canShowRestore");
		}
		return isRestore;
	}
	/// <summary>
	/// 兑换弹窗
	/// </summary>

	public static void ShowExchange()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShowExchange");
		}
	}
	/// <summary>
	/// 公告弹窗
	/// </summary>

	public static void ShowAnnouncement()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShowAnnouncement");
		}
	}
	/// <summary>
	/// 展示插屏广告
	/// </summary>

	public static void ShowFullScreenAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("ShowFullScreenAD");
		}
	}
	/// <summary>
	/// 购买iap
	/// </summary>
	public static void IAPBUY(int IAPID)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			Debug.Log("购买哪个IAP"+IAPID);
			// The int ID is passed to Java unchanged; the log just before it records which ID was
			// requested.
			jc.CallStatic("Purchase",IAPID);
		}

	}
	/// <summary>
	/// 收回购买
	/// </summary>
	public static void Restore()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
		{
			jc.CallStatic("Restore");
		}
	}

	/// <summary>
	/// 是否显示退出按钮
	/// </summary>

	public static bool isShowQuitGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			// Unlike the other queries, the Java method and this C# method share the same name,
			// isShowQuitGame.
			isShowExit = jc.CallStatic<bool> ("isShowQuitGame");
		}
		return isShowExit;
	}
	/// <summary>
	/// 退出游戏
	/// </summary>

	public static void QuitGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			// Logging comes before the Java call so the message is written before the Java
			// QuitGame call is made.
			Debug.Log ("QuitGame");
			jc.CallStatic ("QuitGame");
		}
	}


	/// <summary>
	/// 是否展示免责声明 更改成公告显示按钮
	/// </summary>
	public static bool isShowDisclaimer()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowMianze = jc.CallStatic<bool> ("isShowDisclaimer");
		}
		return isShowMianze;
	}
	/// <summary>
	/// 是否显示公告
	/// </summary>
	public static bool isShowAnnouncement()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowNotice = jc.CallStatic<bool> ("isShowAnnouncement");
		}
		return isShowNotice;
	}
	/// <summary>
	/// 是否显示订阅
	/// </summary>
	public static bool isShowDingyue()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			isShowWxDingyue = jc.CallStatic<bool> ("isShowDingyue");
		}
		return isShowWxDingyue;
	}



	/// <summary>
	/// 多语言切换
	/// </summary>
	public static string languageType()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			// Returning from inside using still disposes the class handle, and unlike the boolean
			// queries this result is not kept in a field.
			return jc.CallStatic<string> ("languageType");
		}
	}

	/// <summary>
	/// 始终返回TRUE
	/// </summary>
	public static bool buyMask()
	{
		return true;
	}

	/// <summary>
	/// 是否显示修改免广告的礼物按钮
	/// </summary>
	public static bool openADGift()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			ishaveAd = jc.CallStatic<bool> ("openADGift");
		}
		return ishaveAd;
	}
	/// <summary>
	/// 判断是否有大钻石
	/// </summary>
	public static bool isDiamond()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("cn.pridelio.Wrapper")) {
			// The Java method is ishaveBigDiamond, while the C# name is isDiamond, so a search by
			// one name will not find the other.
			ishaveBigZuan = jc.CallStatic<bool> ("ishaveBigDiamond");
		}
		return ishaveBigZuan;
	}
}
