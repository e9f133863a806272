/*
 * Panel of the episode unlock dialog that shows what an episode needs. UpdateInfo stores the
 * episode and branches on isReleasable. A releasable episode shows the memory piece type and count
 * it uses and the episode it opens. Any other episode shows a message that describes the unlock
 * condition for its episode type.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// [契りに必要なキオク -- キオクの文字画像あり] 
    /// </summary>
    public class PREpisodeUnlockTerm : MonoBehaviour
    {
        //============================================================
        // スキンにあるもの
        //============================================================
        GameObject goReleasable;
        // episode_unlock
        GameObject goUnreleasable;
        // episode_unlock > releasable
        GameObject goReleasableText;
        // episode_unlock > releasable
        GameObject goReleasableTextLessMemoryPiece;
        // episode_unlock > releasable
        KiokuIcon useKiokuIcon;
        // episode_unlock > releasable
        UILabel labelItemName;
        // episode_unlock > releasable
        UILabel labelEpisodeName;
        // episode_unlock > unreleasable
        UILabel labelMessage;

        //============================================================
        // プライベートフィルード
        private PRRelationData relationData;
        private SkitEpisodeInfo episodeInfo;
        /// <summary>
        /// Every part of the releasable side is looked up under goReleasable, and the message label
        /// under goUnreleasable.
        /// </summary>
        void Awake()
        {
            goReleasable = Util.Find(gameObject, "releasable", true);
            goReleasableText = Util.Find(goReleasable, "Text", true);
            goReleasableTextLessMemoryPiece = Util.Find(goReleasable, "TextLessMemoryPiece", true);
            goUnreleasable = Util.Find(gameObject, "unreleasable", true);
            useKiokuIcon = Util.FindAndGetComponent<KiokuIcon>(goReleasable, "icon_kioku", true);
            labelItemName = Util.FindAndGetComponent<UILabel>(goReleasable, "label_name", true);
            labelEpisodeName = Util.FindAndGetComponent<UILabel>(goReleasable, "label_episode", true);
            labelMessage = Util.FindAndGetComponent<UILabel>(goUnreleasable, "label_message", true);
        }

        /// <summary>
        /// episodeInfo is stored before the branch because both helper methods read it.
        /// </summary>
        public void UpdateInfo(SkitEpisodeInfo episodeinfo, bool hasmemorypiece)
        {
            this.episodeInfo = episodeinfo;
            if (episodeinfo.isReleasable)
            {
                ReleaseableEpisode(hasmemorypiece);
            }
            else
            {
                UnreleaseableEpisode();
            }
        }

        void ReleaseableEpisode(bool hasmemorypiece)
        {
            goReleasable.SetActive(true);
            goUnreleasable.SetActive(false);

            // キオクの名前を設定
            goReleasableText.SetActive(hasmemorypiece);
            // Exactly one of the two text objects is active: the first when hasmemorypiece is
            // true, the other when it is false.
            goReleasableTextLessMemoryPiece.SetActive(!hasmemorypiece);

            // memory_piece_type picks both the name and the icon. The label reads the name and
            // then the count, so a piece named A with memory_piece_num 3 gives "A x3".
            int weaponId = episodeInfo.master.memory_piece_type;
            labelItemName.text = string.Format("{0} x{1}", GeneDB.MasterMemoryPiece.GetMemoryPieceName(weaponId), episodeInfo.master.memory_piece_num);
            // キオクのアイコンを設定
            useKiokuIcon.SetKiokuIcon(weaponId);
            // 解放するエピソードの設定
            labelEpisodeName.text = string.Format("{0}を解放", episodeInfo.master.episode_name);
        }
        void UnreleaseableEpisode()
        {
            goReleasable.SetActive(false);
            goUnreleasable.SetActive(true);

            string message;
            // The message depends on how the episode is unlocked. Types not listed here fall
            // through to the default text.
            switch(episodeInfo.episodeType)
            {
                case SkitEpisodeInfo.EpisodeType.Sacrifice:
                    message = "この祈り人を\n生け贄に捧げると解放されます。";
                    break;
                case SkitEpisodeInfo.EpisodeType.Sharebed:
                    // The count is written only when prayer_level is above 1. A level of 3 gives a
                    // message that names three rituals, while 1 or less gives the plain message.
                    message = episodeInfo.master.prayer_level > 1
                        ? string.Format("この祈り人と{0}回\n契りの儀式を行うと解放されます。", episodeInfo.master.prayer_level)
                        : "この祈り人と\n契りの儀式を行うと解放されます。";
                    break;
                case SkitEpisodeInfo.EpisodeType.Levelup:
                    message = string.Format("この祈り人のレベルが\n{0}になると解放されます。", episodeInfo.master.prayer_level);
                    break;
                case SkitEpisodeInfo.EpisodeType.Prologue:
                    message = string.Format("この祈り人と一緒に、\n「{0}」に\n出撃したら解放されます。", episodeInfo.master.quest_name);
                    break;
                case SkitEpisodeInfo.EpisodeType.Epilogue:
                    // The epilogue message names both the quest and the required clear rank, taken
                    // from questClearRankName.
                    message = string.Format("この祈り人と一緒に、\n「{0}」に出撃し、\n{1}ランクなら解放されます。", episodeInfo.master.quest_name, episodeInfo.questClearRankName);
                    break;
                default:
                    message = "不明";
                    break;
            }
            // エピソード解放に必要な物
            labelMessage.text = message;
        }
    }
}
