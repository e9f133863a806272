/*
 * Tutorial command job that moves a named item of the tutorial dialog onto the screen position of
 * a game object. Its first parameter names the item under the dialog's Items, and its second names
 * the target: enemy means the enemy nearest the first fighter, fighter means that fighter, and
 * anything else is looked up by GameObject.Find. The work is done inside Start, which then ends
 * the job at once, so Skip has nothing to do.
 */
using System;

namespace ValriNex.TutorialJob
{
    public class JobMatchPosition : JobTutorialCommand
    {
        public JobMatchPosition()
        {
        }

        public override void Start()
        {
            Prirerex.Log.Assert(command != null);
            Prirerex.Log.Assert(command.name == "matchposition");
            string itemname = command.GetParamString(0, string.Empty);
            string worldgoname = command.GetParamString(1, string.Empty);
            MatchDialogPosition(itemname, worldgoname);
            InvokeEndCallback();
        }

        public override void Skip()
        {
        }

        private void MatchDialogPosition(string itemname, string worldgoname)
        {
            UnityEngine.GameObject goWorld;
            // The keywords enemy and fighter are matched without regard to case; other names are
            // passed to GameObject.Find unchanged.
            if (worldgoname.ToLower() == "enemy") {
                goWorld = FindNearestEnemy();
            } else if (worldgoname.ToLower() == "fighter") {
                goWorld = FindFighter();
            } else {
                goWorld = UnityEngine.GameObject.Find(worldgoname);
            }
            
            // Each failed lookup here and below logs a warning and leaves the item where it was.
            if (goWorld == null) {
                Prirerex.Log.Warning("worldgoname:{0} に対応するオブジェクトがありません", worldgoname);
                return;
            }

            UnityEngine.Camera cameraWorld = Prirerex.Util.FindLayerCamera(null, goWorld.layer);
            if (cameraWorld == null) {
                Prirerex.Log.Warning("go:{0} に対応するカメラがありません", worldgoname);
                return;
            }

            // The target is projected through the camera that renders its layer, and that screen
            // point is turned back into world space through the dialog's camera; the screen
            // point's z, its depth in front of the first camera, is reused as the depth for the
            // second.
            UnityEngine.Vector3 posScreen = cameraWorld.WorldToScreenPoint(goWorld.transform.position);
            UnityEngine.Camera cameraDialog = Prirerex.Util.FindLayerCamera(null, dialog.gameObject.layer);
            if (cameraDialog == null) {
                Prirerex.Log.Warning("ダイアログに対応するカメラがありません");
                return;
            }
            UnityEngine.Vector3 posWorld = cameraDialog.ScreenToWorldPoint(posScreen);

            UnityEngine.GameObject goItem = Prirerex.Util.Find(dialog.goItems, itemname, false);
            if (goItem == null) {
                Prirerex.Log.Warning("アイテム\"{0}\"がありません", itemname);
                return;
            }

            goItem.transform.position = posWorld;
        }

        private UnityEngine.GameObject FindFighter()
        {
            FighterPlug fighter = PlugCtl.Get().fighterPlugSet.GetFirstPlug();
            if (fighter == null) {
                Prirerex.Log.Warning("戦士が見つからない");
                return null;
            } else {
                return fighter.figure.centerTransform.gameObject;
            }
        }

        private UnityEngine.GameObject FindNearestEnemy()
        {
            FighterPlug fighter = PlugCtl.Get().fighterPlugSet.GetFirstPlug();
            if (fighter == null) {
                Prirerex.Log.Warning("戦士が見つからない");
                return null;
            }

            EnemyPlug nearestPlug = null;
            foreach (EnemyPlug plug in PlugCtl.Get().enemyPlugSet) {
                if (nearestPlug != null) {
                    UnityEngine.Vector3 dist = plug.bodyPosition - fighter.bodyPosition;
                    UnityEngine.Vector3 nearestdist = nearestPlug.bodyPosition - fighter.bodyPosition;
                    // Only a strictly shorter distance replaces the current choice, so among
                    // enemies at equal distance the earliest in the set wins; for distances 5, 3
                    // and 3 the second enemy is chosen.
                    if (!(dist.magnitude < nearestdist.magnitude)) {
                        continue;
                    }
                }
                nearestPlug = plug;
            }
            
            if (nearestPlug == null) {
                Prirerex.Log.Warning("敵が見つからない");
                return null;
            }

            return nearestPlug.figure.centerTransform.gameObject;
        }
    }
}
