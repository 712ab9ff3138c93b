/*
 * Base for managers: an entity with an empty, overridable GC_Init hook.
 */
using UnityEngine;
public class GC_BaseManager : GC_Entity{
	public virtual void GC_Init()
	{

	}
}
