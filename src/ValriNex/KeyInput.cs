/*
 * Polls Unity's input each time a property is read and maps keys, axes and buttons to game
 * actions; nothing is cached, so values reflect the current frame. Axis and button names such as
 * Horizontal, Fighter Jump and Option must be defined in the project's input settings, or Unity
 * throws when they are read.
 */
namespace ValriNex
{
    public static class KeyInput
    {
        public static int horizontal {
            get {
                // Arrow keys win over the axis, and Left is checked first, so holding both arrows
                // gives -1.
                if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow)) {
                    return -1;
                }
                if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow)) {
                    return 1;
                }
                // Without an arrow key the Horizontal axis is reduced to an integer by
                // ActionUtil.To3Value with 0.5 as its second argument.
                return ActionUtil.To3Value(UnityEngine.Input.GetAxis("Horizontal"), 0.5f);
            }
        }

        public static int vertical {
            get {
                // Up is checked first, so holding Up and Down together gives +1.
                if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.UpArrow)) {
                    return +1;
                }
                if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.DownArrow)) {
                    return -1;
                }
                return ActionUtil.To3Value(UnityEngine.Input.GetAxis("Vertical"), 0.5f);
            }
        }
        
        public static bool jump {
            get {
                // Jump overlaps vertical: the Up arrow or a Vertical axis of 0.5 or more reads as
                // both up and jump.
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.UpArrow)
                    || UnityEngine.Input.GetAxis("Vertical") >= 0.5f
                    || UnityEngine.Input.GetButton("Fighter Jump"));
            }
        }
        
        public static bool attack {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Return)
                    || UnityEngine.Input.GetKey(UnityEngine.KeyCode.KeypadEnter)
                    || UnityEngine.Input.GetButton("Fighter Attack"));
            }
        }

        public static bool attackWatch {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.W));
            }
        }

        public static bool attackReady {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift)
                    || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift));
            }
        }

        public static bool fixedHorizontalMoveFacing {
            get {
                // Shares the Down arrow with vertical, so holding Down also reads vertical as -1.
                return UnityEngine.Input.GetKey(UnityEngine.KeyCode.DownArrow);
            }
        }

        public static bool zoom {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Z));
            }
        }
        
        public static bool dead {
            get {
                // Number keys 1 to 7 map, in order, to dead, revival, fixedFacing, chantMagic,
                // damage, kneeling and fatata.
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha1));
            }
        }
        
        public static bool revival {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha2));
            }
        }
        
        public static bool fixedFacing {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha3));
            }
        }
        
        public static bool chantMagic {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha4));
            }
        }
        
        public static bool damage {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha5));
            }
        }
        
        public static bool kneeling {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha6));
            }
        }
        
        public static bool fatata {
            get {
                return (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Alpha7));
            }
        }

        public static bool option {
            get {
                return (UnityEngine.Input.GetButton("Option"));
            }
        }
    }
}
