/*
 * Holds the result codes carried in API replies and a user-facing message for each. The CODE
 * values fall in ranges by topic: general and server errors below 200, then the user 200s, warrior
 * 300s, prayer 400s, party, quest and gacha 600s, ordeals, achievements and events 700s, codes
 * 750s, assets 800s and payment 850s. Message turns a code, raw int or enum, into text from
 * _Message with a generic fallback. IsOk treats a reply as successful only when it exists and its
 * code is 0.
 */
using System.Collections.Generic;

public class WebAPIStatus
{
    /// <summary>
    /// Message(int) casts raw integers straight to this enum, so each member's number is what ties
    /// a received code to its text; renumbering a member changes which message that code gets.
    /// </summary>
    public enum CODE {
        // 汎用的なエラー
        NotConnect              = -1 , // 通信出来ない
        /// <summary>
        /// IsOk compares against the literal 0, which equals this member.
        /// </summary>
        Ok                      = 0  , // 成功
        VersionError            = 1  , // バージョンアップの必要あり
        /// <summary>
        /// This member has no entry in _Message, so Message returns the generic fallback text for
        /// it.
        /// </summary>
        TermsNotAgree           = 2  , // 利用規約に未同意
  
        /// <summary>
        /// Request and data validation codes are numbered from 100 upward.
        /// </summary>
        BadRequest              = 100, // 引数の不正(書式・値の範囲)
        InvalidData             = 101, // データの不正(件数・文字数・文字列)
        InvalidApi              = 102, // APIの不正(API無し・API権限無し)
  
        ExistNgWord             = 103, // 登録不可のNGワードを含んでいる

  
        /// <summary>
        /// Codes 104, 110 and 120 are spaced apart, and numbers in between are not members; such a
        /// value still casts to CODE but gets the fallback text.
        /// </summary>
        DebugOnly               = 104, // デバッグ環境のみ

	
        DatabaseAccess          = 110, // データベースアクセス失敗
	
        PortalError             = 120, // ポータルサーバーとの連携エラー

        // メンテナンスエラー
        Maintenance             = 199, // メンテナンス中
  
        // ユーザエラー
        LoginError              = 200, // ログイン失敗
        /// <summary>
        /// Like every member except TermsNotAgree, this code has its own entry in _Message.
        /// </summary>
        Expired                 = 201, // 有効期限切れ。クライアントでダイアログを介してセッションキークリア->アプリ再起動処理を行う。
        RequiredLogin           = 202, // 再ログインの必要あり。playerIdがサーバ内のplayer情報にない可能性あり。
  
        InvalidPassCode         = 205, // 引継ぎ情報が不正

        UnknownUser             = 210, // 不明なユーザ
        ExistUser               = 211, // 既存のユーザ
        InvalidOperation        = 212, // プレイヤー操作として無効。

        UnknownUserPresent      = 220, // 不明なプレゼント
        PyramidLevelLimit       = 221, // 大神殿のレベル上限です
        UserExtendLimit         = 222, // ユーザーの拡張枠が上限です

        // 戦士エラー
        UnknownWarrior          = 300, // 不明な戦士
        /// <summary>
        /// Warrior codes run from 300 to 330, and gaps such as 303 to 309 have no member.
        /// </summary>
        NotSelectWarrior        = 301, // 選べない戦士
        NotConditionWarrior     = 302, // 戦士の条件を満たしていない

        BeforeConfinementDate   = 310, // 出産予定日前

        UnknownChildWarrior     = 311, // 不明な子供
  
        /// <summary>
        /// WarriorMax, WarriorSlotMax and WarriorSlotMaxLimit are 320, 321 and 322, so each limit
        /// has its own number and message.
        /// </summary>
        WarriorMax              = 320, // 戦士の所持上限
  
        WarriorSlotMax          = 321, // 戦士のスロットが一杯
        WarriorSlotMaxLimit     = 322, // 戦士のスロット上限
  
        WarriorNum              = 323, // 戦士数が足りない

        PregnantMax             = 330, // 戦士が授かり人が一杯

        // 祈り人エラー
        UnknownPrayer           = 400, // 不明な祈り人
        /// <summary>
        /// Prayer codes use 400 to 433, grouped by 400s, 420s and 430s.
        /// </summary>
        NotSelectPrayer         = 401, // 選べない祈り人
        NotConditionPrayer      = 402, // 祈り人の条件を満たして無い
  
        PrayerMax               = 420, // 祈り人の所持上限

        PrayerLevelLimit        = 421, // 祈り人のレベル上限
        PrayerExperienceLimit   = 422, // 祈り人に経験値を与えすぎ
        PrayerLevelupmaxLimit   = 423, // 祈り人のレベル上昇上限
  
        PrayerEpisodeLock       = 430, // 祈り人エピソードが未開放
        PrayerEpisodeRelease    = 431, // 祈り人エピソードが開放済み

        /// <summary>
        /// The member name is spelled Memmory, and _Message uses the same spelling as its key.
        /// </summary>
        NotReleaseEpisodeByMemmory  = 432, // 祈り人エピソードはキオクでは開放出来ない
        NotReleaseEpisodeByDokuroGold = 433, // 祈り人エピソードはドクロゴールドでは開放できない

        // パーティエラー
        UnknownParty            = 600, // 不明なパーティ

        /// <summary>
        /// Party codes leave out 601 and 603 to 609; a received 601 gets the fallback message.
        /// </summary>
        NotConditionParty       = 602, // パーティの条件を満たしていない   
        InvalidPartySet         = 610, // パーティ設定が不正

        PartyMax               = 620, // パーティの所持上限

        // クエスト関連
        UnknownQuest            = 650, // 不明なクエスト
        /// <summary>
        /// Quest and gacha codes share the 650 to 665 range: 650s for quests, 660s for gacha.
        /// </summary>
        QuestNotEntry           = 651, // 参加出来ないクエスト
  
        NotEntryQuest           = 652, // クエスト中ではありません
        AlreadyQuest            = 653, // クエスト中

        NotEntryGacha           = 662, // ガチャ中ではありません
        AlreadyGacha            = 663, // ガチャ中 

        InvalidCandidate        = 664, // 不正な祈り人候補   

        UpdatedGacha            = 665, // クライアントにガチャ情報が古い
  
        // お告げ
        UnknownOrdeal           = 700, // 不明なお告げ
        /// <summary>
        /// Ordeal, achievement and event codes sit in the 700s, and 701 and 711 are not members.
        /// </summary>
        NotConditionOrdeal      = 702, // お告げの条件を満たしていない


        // 記録
        UnknownAchievement      = 710, // 不明な記録
        NotConditionAchievement = 712, // 記録の条件を満たしていない

   
        UnknownPyramidEpisode   = 713, // 不明な神の語り

        // イベント
        UnknownEvent            = 720, // 不明なイベント
        UnknownEventReward      = 721, // 不明なイベント報酬
        UnknownEventEpisode     = 722, // 不明なイベント語り

        // キャンペーン(引き継ぎコード・友達紹介コード共通)
        CampaignCodeMistake     = 750,  // 入力したコードが間違っています。
        /// <summary>
        /// Campaign codes run from 750 to 753.
        /// </summary>
        CampaignCodeExpired     = 751,  // コードの有効期限が切れています。
        CampaignCodeUsed        = 752,  // 使用済みのコード
        CampaignCodeLocked      = 753,  // 入力ロックされている


        // 友達紹介
        FriendCodeMistake       = 760,  // 入力したコードが間違っています。
        /// <summary>
        /// FriendCodeMistake has the same message text as CampaignCodeMistake.
        /// </summary>
        FriendCodeUsed          = 761,  // フレンドコードは入力済みです。


        // 資産が不足
        ShortageDokuro          = 801,  // ドクロ不足
        /// <summary>
        /// ShortageDokuroCrystal is 812, after the overage codes 808 to 811, even though it is
        /// written with the shortage group; only the number matters.
        /// </summary>
        ShortageDokuroGold      = 802,  // ドクロゴールド不足
        ShortageLifeSeed        = 803,  // 生命の種不足
        ShortageQuestCost       = 804,  // クエスト参加コスト不足
        ShortageEquipment       = 805,  // 装備品不足
        ShortageUru             = 806,  // ウル不足
        ShortageTicket          = 807,  // アイテム不足
        ShortageDokuroCrystal   = 812,  // ドクロクリスタル不足


        // 資産が過剰
        OverageDokuro           = 808,  // ドクロの所持上限
        /// <summary>
        /// The overage codes 808 to 811 sit between the shortage numbers, so adding a new code in
        /// this area needs a number not yet taken.
        /// </summary>
        OverageDokuroGold       = 809,  // ドクロゴールドの所持上限
        OverageUru              = 810,  // ウルの所持上限
        OverageTicket           = 811,  // アイテムの所持上限

        // 購入
        PaymentError            = 850,  // SDKキャンセル決済キャンセル
        /// <summary>
        /// Payment codes run from 850 to 852.
        /// </summary>
        PaymentFinished         = 851,  // ポータルで課金完了済み
        PaymentChargeLimit      = 852,  // 現在は課金できません

        /// <summary>
        /// ServerOnly (998) maps to the same text as UndefinedError (999).
        /// </summary>
        UndefinedError          = 999, // 末定義のエラー


        //サーバオンリー
        //クライアントにはeasyerror, undefinederrorしか返さない。
        ServerOnly              = 998,
    }

    /// <summary>
    /// Built with a collection initializer, so a repeated key throws when the type is initialized;
    /// each code may appear only once.
    /// </summary>
    public static Dictionary<WebAPIStatus.CODE, string> _Message = new Dictionary<WebAPIStatus.CODE, string>() {
        { CODE.NotConnect           , "通信できません" },
        { CODE.Ok                   , "成功" },
        { CODE.VersionError         , "バージョンアップしてください" },
        { CODE.BadRequest           , "引数の書式や範囲に誤りがあります" },
        { CODE.InvalidData          , "無効なデータが指定されました" },
        { CODE.InvalidApi           , "未定義のAPIです" },

        { CODE.ExistNgWord          , "使用できない文字列が含まれています" },

        { CODE.DebugOnly            , "デバッグ環境でのみ有効です" },

        { CODE.DatabaseAccess       , "データベースへのアクセスに失敗しました" },

        { CODE.PortalError          , "ポータルとの連携に失敗しました" },

        { CODE.Maintenance          , "メンテナンス中です" },

        { CODE.LoginError           , "ログインに失敗しました" },
        { CODE.Expired              , "有効期限が切れました" },
        { CODE.RequiredLogin        , "再ログインの必要があります" },

        { CODE.InvalidPassCode      , "無効な引き継ぎコードです" },

        { CODE.UnknownUser          , "存在しないユーザです" },
        { CODE.ExistUser            , "既に登録されているユーザです" },
        { CODE.InvalidOperation     , "許可されていない操作です" },

        { CODE.UnknownUserPresent   , "神の恵みがありません" },
        { CODE.PyramidLevelLimit    , "大神殿のレベル上限です" },
        { CODE.UserExtendLimit      , "拡張上限です" },

        { CODE.UnknownWarrior       , "存在しない戦士です" },
        { CODE.NotSelectWarrior     , "対象の戦士は選択できません" },
        { CODE.NotConditionWarrior  , "戦士の状態が適切ではありません" },

        { CODE.BeforeConfinementDate, "出産予定日前です" },

        { CODE.UnknownChildWarrior  , "存在しない子供です" },

        { CODE.WarriorMax           , "戦士の所持数上限です" },

        { CODE.WarriorSlotMax       , "戦士の器を超えて祈り人を設定しようとしました" },
        { CODE.WarriorSlotMaxLimit  , "戦士の器の上限です" },

        { CODE.WarriorNum           , "戦士の所持数上限に達していません" },

        { CODE.PregnantMax          , "授かり人が一杯です" },


        { CODE.UnknownPrayer        , "存在しない祈り人です" },
        { CODE.NotSelectPrayer      , "対象の祈り人は選択できません" },
        { CODE.NotConditionPrayer   , "祈り人の状態が適切ではありません" },

        { CODE.PrayerMax            , "祈り人の所持数上限です" },

        { CODE.PrayerLevelLimit     , "祈り人のレベル上限です" },
        { CODE.PrayerExperienceLimit, "祈り人の経験値スロット上限を超えました" },
        { CODE.PrayerLevelupmaxLimit, "祈り人のレベル上昇上限です" },
  
        { CODE.PrayerEpisodeLock    , "祈り人エピソードが未開放です" },
        { CODE.PrayerEpisodeRelease , "祈り人エピソードは解放済みです" },

        { CODE.NotReleaseEpisodeByMemmory, "対象の祈り人エピソードはキオクでは解放できません" },
        { CODE.NotReleaseEpisodeByDokuroGold, "対象の祈り人エピソードはドクロゴールドでは解放できません" },


        { CODE.UnknownParty         , "存在しないパーティです" },
  
        { CODE.NotConditionParty    , "パーティのクエスト参加条件を満たしていません" },
        { CODE.InvalidPartySet      , "パーティ設定に失敗しました" },

        { CODE.PartyMax             , "パーティの所持数上限です" },

        { CODE.UnknownQuest         , "存在しないクエストです" },
        { CODE.QuestNotEntry        , "参加できないクエストです" },

        { CODE.NotEntryQuest        , "クエスト中ではありません" },
        { CODE.AlreadyQuest         , "クエスト中のため操作できませんでした" },
  
        { CODE.NotEntryGacha        , "ガチャ中ではありません" },
        { CODE.AlreadyGacha         , "ガチャ中のため操作できませんでした" },
 
        { CODE.InvalidCandidate     , "祈り人候補が不適切です" },

        { CODE.UpdatedGacha         , "ガチャが更新されました" },
  
        { CODE.UnknownOrdeal        , "存在しないお告げです" },
        { CODE.NotConditionOrdeal   , "お告げの状態が適切ではありません" },
  
        { CODE.UnknownAchievement   , "存在しない実績です" },
        { CODE.NotConditionAchievement, "実績の状態が適切ではありません" },
  
        { CODE.UnknownPyramidEpisode, "存在しない神の語りエピソードです" },
  
        { CODE.UnknownEvent         , "存在しないイベントです" },
        { CODE.UnknownEventReward   , "存在しないイベント報酬です" },
        { CODE.UnknownEventEpisode  , "存在しないイベントエピソードです" },

        { CODE.CampaignCodeMistake  , "入力されたコードが正しくありません" },
        { CODE.CampaignCodeExpired  , "このコードは利用期限が切れています" },
        { CODE.CampaignCodeUsed     , "このコードは使用済みです" },
        { CODE.CampaignCodeLocked   , "入力がロックされています" },

        { CODE.FriendCodeMistake    , "入力されたコードが正しくありません" },
        { CODE.FriendCodeUsed       , "フレンドコードは入力済みです" },
  
        { CODE.ShortageDokuro       , "ドクロが不足しています" },
        { CODE.ShortageDokuroGold   , "ドクロゴールドが不足しています" },
        { CODE.ShortageLifeSeed     , "生命の種が不足しています" },
        { CODE.ShortageQuestCost    , "クエスト参加コストが不足しています" },
        { CODE.ShortageEquipment    , "装備品が不足しています" },
        { CODE.ShortageUru          , "ウルが不足しています" },
        { CODE.ShortageTicket       , "アイテムが不足しています" },

        { CODE.OverageDokuro        , "ドクロの所持上限です" },
        { CODE.OverageDokuroGold    , "ドクロゴールドの所持上限です" },
        { CODE.OverageUru           , "ウルの所持上限です" },
        { CODE.OverageTicket        , "アイテムの所持上限です" },

        { CODE.ShortageDokuroCrystal, "ドクロクリスタルが不足しています" },

        { CODE.PaymentError         , "課金に失敗しました" },
        { CODE.PaymentFinished      , "課金処理は完了しています" },
        { CODE.PaymentChargeLimit   , "現在は、これ以上購入出来ません" },
    
        { CODE.UndefinedError       , "未知のエラーが発生しました" },
    
        { CODE.ServerOnly           , "未知のエラーが発生しました" },
    };

    /// <summary>
    /// Example: Message(801) gives the ShortageDokuro text, while Message(5), which is not a
    /// member, gives the fallback.
    /// </summary>
    static public string Message(int code) { return Message((CODE)code); }

    static public string Message(CODE code)
    {
        // Any code without an entry, including casts of unlisted ints, falls through to the
        // generic communication-error text.
        if (_Message.ContainsKey(code)) return _Message[code];
        return "通信エラーが発生しました";
    }

    static public bool IsOk(WebAPI.Recv result_json)
    {
        // A null reply counts as not OK instead of throwing.
        return result_json != null && result_json.code == 0;
    }
}
