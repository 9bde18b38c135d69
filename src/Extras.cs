/*
 * Wraps a loader in an OnModsInit hook that runs it once, after the original, logging any
 * exception.
 */
using System;
using UnityEngine;

internal static class Extras 
{
	private static bool _initialized;

	public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
	{
		return delegate (On.RainWorld.orig_OnModsInit orig, RainWorld self)
		{
			orig(self);
			try
			{
				if (!_initialized)
				{
					// Set before loading, so a failing load is never retried.
					_initialized = true;
					loadResources(self);
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		};
	}
}
