/*
 * Declares plain data classes that mirror JSON replies so that they can be filled by matching
 * member names. PRXData<T> is a generic envelope with a path, a numeric code, and a payload of
 * type T. Most other classes come in pairs: a wrapper whose content member holds either a list
 * directly or an inner object whose cates, items or data field holds the list of records. Every
 * class has an empty parameterless constructor, so each member starts at its default (null for
 * references, 0 for numbers) until it is filled.
 */
using System.Collections.Generic;
/// <summary>
/// The caller picks T, so the same envelope can wrap any of the payload shapes below.
/// </summary>
public class PRXData<T>
{
	public PRXData() {}
	public string path {
		get; set;
	}
	public int code {
	 get;set;}
	public T data { 
		get;set;
	}
}
/// <summary>
/// Wraps a PRXContent under a member named content.
/// </summary>
public class PRXDataContent
{
	public PRXDataContent() {

	}
	public PRXContent content { get; set;}
}
//for MOC_GAME_DETAILS_F
public class PRXContent{
	public PRXContent() {

	}
	/// <summary>
	/// One property per game key. No attribute renames them, so the names have to match the reply
	/// keys as written, including case and underscores.
	/// </summary>
	public PRXGameDetail BACAY { get; set; }
	public PRXGameDetail BACAYGA{ get; set; }
	public PRXGameDetail BACCARAT { get; set; }
	public PRXGameDetail BAICAO { get; set; }
	public PRXGameDetail BIG2 { get; set; }
	public PRXGameDetail CHUONG { get; set; }
	public PRXGameDetail LIENG { get; set; }
	public PRXGameDetail LIENGMAU { get; set; }
	public PRXGameDetail LONGHO { get; set; }
	public PRXGameDetail MAUBINH { get; set; }
	public PRXGameDetail PHOM { get; set; }
	public PRXGameDetail POKER { get; set; }
	public PRXGameDetail TIENLEN_BAC { get; set; }
	public PRXGameDetail TIENLEN_NAM { get; set; }
	public PRXGameDetail TLMB_DEMLA { get; set; }
	public PRXGameDetail TLMN_DEMLA { get; set; }
	public PRXGameDetail XAM { get; set; }
	public PRXGameDetail XITO { get; set; }
	public PRXGameDetail XOCDIA { get; set; }
}
/// <summary>
/// A per-game record that pairs achievement counters with level progress.
/// </summary>
public class PRXGameDetail
{
	public PRXGameDetail() {

	}
	public GameArchievement achievement { get; set; }
	public GameLevel level { get; set; }
}
/// <summary>
/// Every counter is a signed int, limited to -2,147,483,648 through 2,147,483,647, so
/// win_lose_money can hold a net loss as a negative number.
/// </summary>
public class GameArchievement
{
	public GameArchievement() {

	}
	public int win_hands { get; set; }
	public int max_win_hand_money { get; set; }
	public int win_lose_money { get; set; }
	public int total_hands{ get; set; }
	public int draw_hands { get; set; }


}
public class GameLevel
{
	public GameLevel() {

	}
	public int max_exp { get; set; }
	public int exp { get; set; }
	public int level { get; set; }
}
/// <summary>
/// The outer wrapper. content holds a PRXDoithuongCate, whose cates field holds the list.
/// </summary>
public class DoithuongContent
{
	public DoithuongContent() {

	}
	public PRXDoithuongCate content { get; set; }
}
public class PRXDoithuongCate
{
	//for content/cate
	public List<PRXDoithuongDetail> cates;
	public PRXDoithuongCate() {}
	
}
public class PRXDoithuongDetail
{
	public PRXDoithuongDetail() {

	}
	public string url { get; set; }
	public int cate_id { get; set; }
	public string cate_name { get; set; }
	public int type_avata { get; set; }
}
//for MOC_GAME_ASSETS_F
public class PRXGameAsset
{
	public PRXGameAsset() {

	}
	/// <summary>
	/// These values are int, while PRXItemDoithuong below uses several of the same key names as
	/// strings, so one class cannot stand in for the other on the same payload.
	/// </summary>
	public int gcoin { get; set; }
	public string item_url { get; set; }
	public int level_request { get; set; }
	public string item_name { get; set; }
	public string item_url_large { get; set; }
	public int active { get; set; }
	public int permanent { get; set; }
	public int cate_id { get; set; }
	public int item_id { get; set; }
	public int ncoin{ get; set; }
	public string message { get; set; }
	public int sell_ncoin { get; set; }
	
}
/// <summary>
/// The content list is a direct property, with no inner object between it and the wrapper.
/// </summary>
public class PRXGameAssetContent
{
	public PRXGameAssetContent() {}
	public List<PRXGameAsset> content { get;set; }
}
/// <summary>
/// VatphamContent and ThecaoContent have the same shape, a content list of PRXItemDoithuong, and
/// differ only in type name.
/// </summary>
public class VatphamContent {
	public VatphamContent() {
		
	}
	public List<PRXItemDoithuong> content { get; set; }	
}
public class ThecaoContent {
	public ThecaoContent() {
		
	}
	public List<PRXItemDoithuong> content { get; set; }	
}
/// <summary>
/// Every member is a string, even counts and prices, so callers must parse them before doing
/// arithmetic. For example, a gcoin of "500" needs int.Parse first.
/// </summary>
public class PRXItemDoithuong
{
	public PRXItemDoithuong() {

	}
	public string gcoin { get; set; }
	public string item_url { get; set; }
	public string level_request { get; set; }
	public string item_name { get; set; }
	public string item_url_large { get; set; }
	public string msg { get; set; }
	public string permanent { get; set; }
	public string ncoin { get; set; }
	public string bom { get; set; }
	public string item_id { get; set; }
	public string cate_id { get; set; }
}
//DOITHUONG_WEB_GET_CATE_F
public class LsDoithuongContent
{
	public LsDoithuongContent() {

	}
	/// <summary>
	/// Same wrapper-then-cates layout as DoithuongContent, but the detail record has type in place
	/// of cate_id and type_avata.
	/// </summary>
	public PRXLsDoithuongCate content { get; set; }
}
public class PRXLsDoithuongCate
{
	//for content/cate
	public List<PRXLsDoithuongDetail> cates;
	public PRXLsDoithuongCate() {}
	
}
public class PRXLsDoithuongDetail
{
	public PRXLsDoithuongDetail() {

	}
	public string url { get; set; }
	public int type { get; set; }
	public string cate_name { get; set; }

}
//DOITHUONG_WEB_GET_ITEMS_F

public class LsVatphamContent
{
	public LsVatphamContent() {

	}
	public PRXLsVatphamItems content { get; set; }
}
/// <summary>
/// items is a public field rather than a property, so whatever fills these classes must handle
/// fields.
/// </summary>
public class PRXLsVatphamItems
{
	public List<PRXLsItemDoithuongVP> items;
	public PRXLsVatphamItems() {}
	
}
public class LsThecaoContent
{
	public LsThecaoContent() {

	}
	public PRXLsThecaoItems content { get; set; }
}
public class PRXLsThecaoItems
{
	public List<PRXLsItemDoithuongTC> items;
	public PRXLsThecaoItems() {}
	
}
/// <summary>
/// Has the same sixteen string members as PRXLsItemDoithuongTC. Editing one class does not change
/// the other.
/// </summary>
public class PRXLsItemDoithuongVP
{
	public PRXLsItemDoithuongVP() {

	}
	public string customer { get; set; }
	public string status { get; set; }
	public string url_unregister { get; set; }
	public string type { get; set; }
	public string name { get; set; }
	public string time_process { get; set; }
	public string price { get; set; }
	public string item_kind_id { get; set; }
	public string mathe { get; set; }
	public string note { get; set; }
	public string request_id { get; set; }
	public string item_id { get; set; }
	public string request_time { get; set; }
	public string chips { get; set; }
	public string image { get; set; }
	public string seri { get; set; }
}
public class PRXLsItemDoithuongTC
{
	public PRXLsItemDoithuongTC() {

	}
	public string customer { get; set; }
	public string status { get; set; }
	public string url_unregister { get; set; }
	public string type { get; set; }
	public string name { get; set; }
	public string time_process { get; set; }
	public string price { get; set; }
	public string item_kind_id { get; set; }
	public string mathe { get; set; }
	public string note { get; set; }
	public string request_id { get; set; }
	public string item_id { get; set; }
	public string request_time { get; set; }
	public string chips { get; set; }
	public string image { get; set; }
	public string seri { get; set; }
}
//DOITHUONG_WEB_LOAD_HISTORY_F
public class LsNaptheContent
{
	public LsNaptheContent() {

	}
	public PRXLsNaptheItems content { get; set; }
}
/// <summary>
/// The list sits under data here, not under items or cates.
/// </summary>
public class PRXLsNaptheItems
{
	public List<PRXItemLsNapthe> data;
	public PRXLsNaptheItems() {}
}
public class PRXItemLsNapthe
{
	public PRXItemLsNapthe() {

	}
	/// <summary>
	/// All history values, including amounts and time, are held as strings.
	/// </summary>
	public string ex_money { get; set; }
	public string money { get; set; }
	public string time { get; set; }
	public string typecard { get; set; }
	public string card_number { get; set; }
	public string seri { get; set; }

}
//TOP_MONEY_F
public class TopContent
{
	public TopContent() {

	}
	public PrxTopItems content { get; set; }
}
/// <summary>
/// data holds the rows, and each PrxTopItem keeps ncoin, money and online as strings.
/// </summary>
public class PrxTopItems
{
	public List<PrxTopItem> data;
	public PrxTopItems() {}
}
public class PrxTopItem
{
	public PrxTopItem() {

	}
	public string username { get; set; }
	public string ncoin { get; set; }
	public string money { get; set; }
	public string avatar { get; set; }
	public string online { get; set; }
}
//HOIDAP_GET_BY_USER_F
public class ThongbaoContent
{
	public ThongbaoContent() {

	}
	public PrxThongbaoItems content { get; set; }
}
public class PrxThongbaoItems
{
	public List<PrxThongbaoItem> data;
	public PrxThongbaoItems() {}
}
public class PrxThongbaoItem
{
	public PrxThongbaoItem() {

	}
	public string id { get; set; }
	public string title { get; set; }
	/// <summary>
	/// This content is a string inside a single item and is unrelated to the content wrappers
	/// elsewhere in this file.
	/// </summary>
	public string content { get; set; }
	public string type { get; set; }
	public string is_question { get; set; }
	public string cate_id { get; set; }
	public string url { get; set; }
	public string create_time { get; set; }
}
//HUY_THE_CAO_POST_F
public class PrxHuytheContent
{
	/// <summary>
	/// No content wrapper here: a single item, not a list, sits directly under data.
	/// </summary>
	public PrxHuytheItem data;
	public PrxHuytheContent() {}
}
public class PrxHuytheItem
{
	public PrxHuytheItem() {

	}
	/// <summary>
	/// ncoin and error are strings here, whereas PRXHuyVP and PRXHuyTC use long and int.
	/// </summary>
	public string ncoin { get; set; }
	public string error { get; set; }
}

//TANG_QUA_GET_CATE_F
public class CateGifContent {
	public CateGifContent() {
		
	}
	public PRXTangquaCate content { get; set; }	
}
public class PRXTangquaCate
{
	/// <summary>
	/// Same cates layout as PRXDoithuongCate, but the detail record adds priority and active as
	/// ints.
	/// </summary>
	public List<PRXTangquaDetail> cates;
	public PRXTangquaCate() {}
}
public class PRXTangquaDetail
{
	public PRXTangquaDetail() {

	}
	public int type_avatar { get; set; }
	public string url { get; set; }
	public string cate_name { get; set; }
	public int priority { get; set; }
	public int cate_id { get; set; }
	public int active { get; set; }
}
//TANG_QUA_GET_ITEMS_F
public class ItemGiftContent
{
	public ItemGiftContent() {

	}
	/// <summary>
	/// content is the list itself, as in PRXGameAssetContent.
	/// </summary>
	public List<PRXItemGift> content { get; set; }
}
public class PRXItemGift
{
	public PRXItemGift() {

	}
	public int gcoin { get; set; }
	public string item_url { get; set; }
	public int level_request { get; set; }
	public string item_name { get; set; }
	public string item_url_large { get; set; }
	public int active { get; set; }
	public int permanent { get; set; }
	public int cate_id { get; set; }
	public int item_id { get; set; }
	/// <summary>
	/// As a long, ncoin can go past the int limit, up to 9,223,372,036,854,775,807.
	/// </summary>
	public long ncoin{ get; set; }
	public string message { get; set; }
}
//HUY_VAT_PHAM_F
public class HuyVPContent
{
	public HuyVPContent() {

	}
	public PRXHuyVP content { get; set; }
}
/// <summary>
/// PRXHuyVP and PRXHuyTC have the same two members and differ only in name.
/// </summary>
public class PRXHuyVP
{
	public PRXHuyVP() {

	}
	public long ncoin { get; set; }
	public int error { get; set; }
}
//HUY_THE_CAO_F
public class HuyTCContent
{
	public HuyTCContent() {

	}
	public PRXHuyTC content { get; set; }
}

public class PRXHuyTC
{
	public PRXHuyTC() {

	}
	public long ncoin { get; set; }
	public int error { get; set; }
}
public class EventContent
{
	/// <summary>
	/// Kept as raw LitJson.JsonData, so callers read keys and indexes at runtime instead of through
	/// typed members.
	/// </summary>
	public LitJson.JsonData content;
	public EventContent() {}
}
