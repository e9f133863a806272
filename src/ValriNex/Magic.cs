/*
 * Magic stage item that follows an anchor transform. Initialize adds an ObjectAnchor2D and sets up
 * effects and child sound players. MoveStart pins the item to the given transform with Z set to 0
 * and starts the effects, and MoveEnd stops them. Initialize must come before MoveStart, because
 * objectAnchor2D is created there.
 */
using UnityEngine;
namespace ValriNex
{
    /// <summary>
    /// 魔法
    /// </summary>
    public class Magic : StageItem, IPlugConnectable
    {
        public Magic ()
            :
            base()
        {
        }

        public void Initialize(ActionTool tool)
        {
            this.objectAnchor2D = Prirerex.Util.AddComponentIfNotExist<ObjectAnchor2D>(this.gameObject);
            this.figureActionTool = tool;
            this.effectController = StageItemEffectController.Initialize(this, tool);

            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);
        }

        public void MoveStart(Transform anchortransform)
        {
            this.objectAnchor2D.SetAnchorFixedZ(
                anchortransform,
                0);

            // Effect calls are skipped when no effect controller was obtained in Initialize.
            if (this.effectController != null)
            {
                this.effectController.MoveStart();
            }
        }

        public void MoveEnd()
        {
            if (this.effectController != null)
            {
                this.effectController.MoveEnd();
            }
        }

        public ActionTool figureActionTool { get; private set; }

        public ObjectAnchor2D objectAnchor2D { get; set; }

        public PlugConnection plugConnection { get; set; }

        public override StageItemType stageItemType { get { return StageItemType.Magic; } }

        private StageItemEffectController effectController = null;
    }
}
