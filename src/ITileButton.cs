/*
 * A tile set up by Init from a data object plus an optional callback.
 */
using UnityEngine;

public interface ITileButton
{
	GameObject gameObject{get;}
	Transform transform{get;}
	
	void Init(object obj, System.Action callback = null);
}
