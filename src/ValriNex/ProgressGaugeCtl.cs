/*
 * For normal quests, keeps one progress-gauge arrow per figure plug and moves it on each timer
 * tick to the position ratio the main camera gives for the figure's body position. An arrow is
 * removed when its plug ends or when its fighter enters the goal. Arrows offered for other quest
 * types are destroyed at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex
{
    public class ProgressGaugeCtl : Ctl
    {

        Dictionary<FigurePlug, HudArrow> arrowDictionary;
        RepeatTimerFrame repeatTimerFrame;

        public ProgressGaugeCtl()
        {
            repeatTimerFrame = new RepeatTimerFrame();
            arrowDictionary = new Dictionary<FigurePlug, HudArrow>();
        }

        public override void Ready()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
            Logic.logicEvent.onEnterGoal += OnEnterGoal;
            repeatTimerFrame.Start(1, OnUpdate);
        }

        public override void End()
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
            Logic.logicEvent.onEnterGoal -= OnEnterGoal;

            while (arrowDictionary.Count > 0)
            {
                // Removes by the first key on each pass instead of in a foreach, since
                // RemoveFigureArrow changes the dictionary and unsubscribes from the plug.
                RemoveFigureArrow(arrowDictionary.First().Key);
            }
            arrowDictionary.Clear();
            Context.hud.progressGauge.Clear();
            repeatTimerFrame.Clear();
        }

        public void AddFigureArrow(FigurePlug plug, HudArrow arrow)
        {
            if (Logic.status.questType != QuestType.Normal)
            {
                Object.Destroy(arrow.gameObject);
                return;
            }
            // A plug may hold only one arrow; the arrow keeps its plug in param.
            Log.Assert(arrowDictionary.ContainsKey(plug) == false);
            Context.hud.progressGauge.AddArrow(arrow);
            plug.onEnded += OnEndFigurePlug;
            arrow.param = plug;
            arrowDictionary[plug] = arrow;
        }

        void RemoveFigureArrow(FigurePlug plug)
        {
            // Plugs already removed are ignored, so goal entry and plug end can both call this for
            // the same plug.
            if (arrowDictionary.ContainsKey(plug) == false)
            {
                return;
            }
            Context.hud.progressGauge.RemoveArrowAndDestroy(arrowDictionary[plug]);
            arrowDictionary.Remove(plug);
            plug.onEnded -= OnEndFigurePlug;
        }


        void OnEndFigurePlug(Plug plug)
        {
            RemoveFigureArrow(plug as FigurePlug);
        }

        void OnEnterGoal(FighterInfo fighter)
        {
            FighterPlug plug = Service.GetCtl<PlugCtl>().fighterPlugSet[fighter];
            if (plug != null)
            {
                RemoveFigureArrow(plug);
            }
        }

        void OnUpdate(int serial)
        {
            foreach (var pair in arrowDictionary)
            {
                pair.Value.gaugePosition = Context.segment.mainCamera.GetPositionRatio(pair.Key.figure.bodyPosition);
            }
        }
    }
}
