/*
 * Contract for pooled scene objects, exposing their components and their init and teardown hooks.
 */
using UnityEngine;

public interface IPoolObj
{
	GameObject gameObject{get;}
	Transform transform{get;}

	SpriteRenderer spriteRender{get;}
	Collider2D collider{get;}

	void Init();
	void DestroyPool();
}
