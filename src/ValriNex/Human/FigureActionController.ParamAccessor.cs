/*
 * Gives action code one object for reaching a figure controller's figure, physics body, colliders,
 * transforms, animation player, feature receivers, action parameters and tool, each looked up
 * again through the stored controller on every read.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
    public class ParamAccessor {
        public FigureActionController controller;
    
        /// <summary>
        /// Stores the given controller only; every getter dereferences it, so it must be set before
        /// any property is read.
        /// </summary>
        public ParamAccessor(FigureActionController c) {
            controller = c;
        }
        
        public AnimatorPlayer animatorPlayer {
            get {
                // Resolved through controller.figure on each call, so replacing the controller's
                // figure changes what these getters return.
                return controller.figure.animatorPlayer;
            }
        }
        public Figure figure {
            get {
                return controller.figure;
            }
        }
        public ActionParamInfo actionParamInfo {
            get {
                return controller.actionParamInfo;
            }
        }
        public Rigidbody2D figureRigidbody2D {
            get {
                return controller.figure.figureRigidbody2D;
            }
        }
        public BoxCollider2D groundHitCollider2D {
            get {
                // Reaches one level deeper, so the figure's groundHit must also be set.
                return controller.figure.groundHit.boxCollider2D;
            }
        }
        public Transform bodyTransform {
            get {
                return controller.figure.bodyTransform;
            }
        }
        public Vector2 bodyPosition {
            get {
                // Goes through the figure property above, which reads controller.figure as well.
                return figure.bodyPosition;
            }
        }
        public Vector2 weaponPosition {
            get {
                return figure.weaponPosition;
            }
        }
        public FeatureReceivers featureReceivers {
            get {
                return controller.figure.featureReceivers;
            }
        }
        public ActionTool tool {
            get {
                return controller.figureActionTool;
            }
        }
    }
}
