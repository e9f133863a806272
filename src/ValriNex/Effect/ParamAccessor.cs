/*
 * Gathers what the effect states need from one figure: the FigureEffectController that owns them,
 * the Figure component on that controller's GameObject, and the ActionTool. All three are fixed at
 * construction. The remaining properties forward to the Figure on every read, so they always
 * report its current animation event source, animator, rigidbody, body position and feature
 * receivers.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Effect
{
    /// <summary>
    /// FigureEffectControllerに制限を設けてアクセスするクラス
    /// </summary>
    public class ParamAccessor
    {
        public ParamAccessor(FigureEffectController _controller, ActionTool _tool)
        {
            controller = _controller;
            // Looked up once on the controller's GameObject. All the forwarding properties below
            // read through this reference, so the Figure must already be on that object when the
            // accessor is built.
            figure = Prirerex.Util.GetComponent<Figure>(controller.gameObject, true);
            tool = _tool;
        }
        /// <summary>
        /// アクセスするクラス
        /// </summary>
        /// <value>The controller.</value>
        public FigureEffectController controller{ get; private set; }

        /// <summary>
        /// Figure
        /// </summary>
        /// <value>The figure.</value>
        public Figure figure{ get; private set; }

        /// <summary>
        /// アクションツール
        /// </summary>
        /// <value>The tool.</value>
        public ActionTool tool { get; private set; }

        public FigureAnimatorEvent figureAnimationEvent {
            get {
                return figure.figureAnimationEvent;
            }
        }

        public AnimatorPlayer animatorPlayer {
            get {
                return figure.animatorPlayer;
            }
        }

        public Rigidbody2D figureRigidbody2D {
            get {
                return figure.figureRigidbody2D;
            }
        }

        public Vector2 bodyPosition {
            get {
                return figure.bodyPosition;
            }
        }

        public FeatureReceivers featureReceivers {
            get {
                return figure.featureReceivers;
            }
        }
    }
}
