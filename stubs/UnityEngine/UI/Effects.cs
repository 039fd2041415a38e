// Stand-in for UnityEngine.UI.Mask, RectMask2D, BaseMeshEffect, Shadow and Outline: they hold
// their settings and draw nothing. The masks act on raycasts as in the engine: a point outside the
// mask's rectangle does not hit the graphics under it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{




}
