/*
 * Places fighter figures as children and keeps a map from FighterPlace to figure, so each place
 * refers to one figure at a time. SetFighter parents, names and positions a figure and records it.
 * RemoveFighter destroys the figure for a place and drops it from the map, and GetFigure looks one
 * up. Count and DisableAnimators report on and act on the tracked or child figures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


using Prirerex;

namespace ValriNex
{
    public class FighterParent : MonoBehaviour
    {
        /// <summary>
        /// Created in Awake, so SetFighter and the other members need Awake to have run.
        /// </summary>
        private Dictionary<FighterPlace, FighterFigure> playerDictionary;
        
        void Awake()
        {
            playerDictionary = new Dictionary<FighterPlace, FighterFigure>();            
        }

        public void SetFighter(FighterFigure figure, FighterPlace place, Vector2 pos)
        {
            Util.AddChildKeepLocalParam(gameObject, figure.gameObject);

            figure.place = place;
            // The name is built from the place's enum text, for example "Fighter_" followed by the
            // value's name.
            figure.name = "Fighter_" + place;
            figure.transform.position = new Vector3(pos.x, pos.y, ItemZPosition.CalcZ(ItemZType.Fighter));

            // Setting an occupied place overwrites the map entry; the earlier figure stays a child
            // but is no longer tracked.
            playerDictionary[place] = figure;
        }

        public void RemoveFighter(FighterPlace place)
        {
            // An unknown place only logs a warning and leaves everything unchanged.
            if (!playerDictionary.ContainsKey(place))
            {
                Log.Warning("Failure place:{0}", place);
                return;
            }

            // Unity's Object.Destroy takes effect at the end of the frame, while the map entry is
            // removed at once.
            UnityEngine.Object.Destroy(playerDictionary[place].gameObject);

            playerDictionary.Remove(place);
        }

        /// <summary>
        /// force only decides whether a miss is logged as an error; null is returned on a miss
        /// either way.
        /// </summary>
        public FighterFigure GetFigure(FighterPlace place, bool force = true)
        {
            FighterFigure figure;
            if (playerDictionary.TryGetValue(place, out figure)) {
                return figure;
            }
            if (force) {
                Log.Error("place:{0}", place);
            }
            return null;
        }


        /// <summary>
        /// Counts tracked places, which can differ from the number of child objects.
        /// </summary>
        public int Count {
            get {
                return playerDictionary.Count;
            }
        }

        /// <summary>
        /// Only animators found by the default GetComponentsInChildren, which skips inactive
        /// objects, are disabled.
        /// </summary>
        public void DisableAnimators() {
            Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
            Array.ForEach(animators, _a => {
                _a.enabled = false;
            });
        }
    }
}
