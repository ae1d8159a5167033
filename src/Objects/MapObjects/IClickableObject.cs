/*
 * Lets code trigger a click on a map object through SimulateClick.
 */
using UnityEngine;

namespace Objects.MapObjects
{
    public interface IClickableObject
    {
        void SimulateClick();
    }
}
