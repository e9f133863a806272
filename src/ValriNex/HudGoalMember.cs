/*
 * Shows the fighters that have reached the goal as icons in numbered Fighter slots laid out by a
 * UITable, plus a goal-in message driven by an Animator bool. Initialize sets the
 * CharacterDataMaker and empties the list, AddFighter appends and redraws, and Clear drops the
 * maker so every slot is hidden. The message object is hidden on reset, shown by ShowGoalIn and
 * switched to its end state by EndGoalIn.
 */
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class HudGoalMember : MonoBehaviour
    {
        GameObject[] goFighter;
        UITable uiTable;
        List<FighterInfo> fighterInfoList;
        CharacterDataMaker dataMaker;

        Animator messageAnimator;

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            uiTable = Prirerex.Util.FindAndGetComponent<UITable>(gameObject, "memberIcon");
            this.goFighter = Prirerex.Util.FindGameObjectsNumbering(this.gameObject, "Fighter{0}");
            // At least three Fighter slots are required.
            Prirerex.Log.Assert(goFighter.Length >= 3);
            this.fighterInfoList = new List<FighterInfo>();

            messageAnimator = Prirerex.Util.FindAndGetComponent<Animator>(this.gameObject, "message");
        }

        public void Initialize(CharacterDataMaker maker)
        {
            // The flag is reset only while the object is active in the hierarchy; the object is
            // then hidden either way.
            if (messageAnimator.gameObject.activeInHierarchy)
                messageAnimator.SetBool("goalInEndFlg", false);
            messageAnimator.gameObject.SetActive(false);

            dataMaker = maker;
            fighterInfoList.Clear();
            UpdateImage();
        }

        public void Clear()
        {
            if (messageAnimator.gameObject.activeInHierarchy)
                messageAnimator.SetBool("goalInEndFlg", false);
            messageAnimator.gameObject.SetActive(false);

            dataMaker = null;
            fighterInfoList.Clear();
            UpdateImage();
        }

        public void AddFighter(FighterInfo info)
        {
            fighterInfoList.Add(info);
            UpdateImage();
        }

        public void ShowGoalIn()
        {
            messageAnimator.gameObject.SetActive(true);
            messageAnimator.SetBool("goalInEndFlg", false);
        }

        public void EndGoalIn()
        {
            messageAnimator.gameObject.SetActive(true);
            messageAnimator.SetBool("goalInEndFlg", true);
        }

        void UpdateImage()
        {
            int i = 0;
            // Without a data maker no icon is drawn, and the loop below hides every slot even if
            // fighters are listed.
            if (dataMaker != null)
            {
                for (i = 0; i < this.goFighter.Length && i < this.fighterInfoList.Count; i++)
                {
                    goFighter[i].SetActive(true);
                    var image = Prirerex.Util.FindAndGetComponent<CharacterImage>(this.goFighter[i], "Icon");
                    image.SetFighterIcon(dataMaker, fighterInfoList[i]);
                }
            }
            // Continues from where the first loop stopped: with 5 slots and 2 fighters, slots 0
            // and 1 are shown and slots 2 to 4 hidden. Fighters beyond the slot count stay in the
            // list but have no slot.
            for (; i < this.goFighter.Length; i++)
            {
                goFighter[i].SetActive(false);
            }


            // Re-lays out the table after the slots change visibility.
            uiTable.Reposition();
        }
    }

}
