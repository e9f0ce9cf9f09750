/*
 * An empty marker component. SlideUpPanel reparents and positions the objects that carry it.
 */
using UnityEngine;

public class SlideUpMenuComponent : IxdeniaBehaviour 
{
}
