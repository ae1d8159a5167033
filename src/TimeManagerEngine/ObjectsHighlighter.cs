/*
 * Keeps a list of registered HighlightingObjects. About every 8 seconds of accumulated frame time,
 * it highlights those whose ShouldBeHighlighted returns true, after first dropping destroyed
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class ObjectsHighlighter : MonoBehaviour
    {
        [SerializeField] private tk2dSpriteCollectionData highlightingAtlas;
        public tk2dSpriteCollectionData HighlightingAtlas
        {
            get { return highlightingAtlas; }
        }
        private List<HighlightingObject> highlightingObjects = new List<HighlightingObject>();

        /// <summary>
        /// Seconds of accumulated Time.deltaTime between highlight passes.
        /// </summary>
        private const float HIGHLIGHT_ALL_OBJECTS_INTERVAL = 8;
        private float timePast;

        public void RegisterHighlightingObject(HighlightingObject ho)
        {
            highlightingObjects.Add(ho);
        }

        private void HighlightObjects()
        {

            GetObjectsShouldBeHighlight()
                .Do(x =>
                    {
                        x.Highlight();
                    });
        }

        void Update()
        {
            timePast += Time.deltaTime;
            // The counter resets to 0 rather than subtracting the interval, so any overshoot is
            // discarded.
            if (timePast > HIGHLIGHT_ALL_OBJECTS_INTERVAL)
            {
                timePast = 0;
                HighlightObjects();
            }
        }

        List<HighlightingObject> GetObjectsShouldBeHighlight()
        {
            CleanHighlightingObjects();

            // The list is cleaned first, so ShouldBeHighlighted is called only on entries that are
            // still alive.
            return highlightingObjects.Where(x => x.ShouldBeHighlighted()).ToList();
        }

        // destroyed legacy objects keeps living in highlighter object.
        void CleanHighlightingObjects()
        {
            for (int i = 0; i < highlightingObjects.Count; i++)
            {
                // Unity's == null is also true for destroyed objects.
                if (highlightingObjects[i] == null)
                {
                    highlightingObjects.RemoveAt(i);
                    // Steps back so the element that shifted into slot i is checked too.
                    i--;
                }
            }
        }
    }
}
