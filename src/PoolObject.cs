using UnityEngine;

/// <summary>
/// Script containig reference to components in any gameObject of this game and also instantiate and store those referneces
/// </summary>
public class PoolObject : MonoBehaviour, IPoolUIObj
{

    private SpriteRenderer render;// "reference of SpriteRenderer"

    private Collider2D _collider;// "reference of Collider2D"

    /// <summary>
    /// Loads the renderer on first use if Init has not set it yet.
    /// </summary>
    public SpriteRenderer spriteRender
    {
        get
        {
            if (render == null)
            {
                render = GetComponent<SpriteRenderer>();
            }
            return render;
        }

        private set
        {
            render = value;
        }
    }

    /// <summary>
    /// This is implemented explicitly, so it can only be reached through an IPoolObj reference.
    /// </summary>
    Collider2D IPoolObj.collider
    {
        get
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider2D>();
            }
            return _collider;
        }
    }

    public ITileButton tileBtn
    {
        get
        {
            // Not cached: GetComponent runs on every access.
            return GetComponent<ITileButton>();
        }
    }

    /// <summary>
    /// Subclasses that override Awake without calling base skip Init. The getters still load their
    /// components on first use.
    /// </summary>
    public virtual void Awake()
    {
        Init();
    }

    /// <summary>
    /// Set gameObject inactive and put it in ObjectPoolScript list
    /// </summary>
    public virtual void DestroyPool()
    {
        // Hands the object back to ObjectPoolScript instead of destroying it.
        ObjectPoolScript.instance.ReturnGO(this);
    }

    /// <summary>
    /// Instantiate component referneces
    /// </summary>
    public virtual void Init()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();

    }

    GameObject IPoolObj.gameObject
    {
        get
        {
            return gameObject;
        }
    }

    Transform IPoolObj.transform
    {
        get
        {
            return transform;
        }
    }


}
