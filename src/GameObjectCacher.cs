/*
 * Each property fetches its object or component once, through the base member or GetComponent, and
 * keeps it in a private field. The null check uses Unity's == operator, so a destroyed or absent
 * component reads as null and is looked up again on the next read.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches gameObject and transform after the first read; subclasses must go through these
/// properties to get the cache.
/// </summary>
public abstract class GameObjectCacher : MonoBehaviour
{

    private GameObject myObject;
    /// <summary>
    /// Declared without new, so it hides the base member and the compiler gives a warning.
    /// </summary>
    public GameObject gameObject
    {
        get
        {
            if (myObject == null)
                myObject = base.gameObject;
            return myObject;
        }

    }

    private Transform myTransform;
    /// <summary>
    /// new hides Component.transform for this class and its subclasses; code holding a base-typed
    /// reference still reaches Unity's own member.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (myTransform == null)
                myTransform = base.transform;
            return myTransform;
        }
    }

    private RectTransform myRectTransform;
    public RectTransform rectTransform
    {
        get
        {
            if (myRectTransform == null)
                myRectTransform = GetComponent<RectTransform>();
            return myRectTransform;
        }
    }

    private Image myImage;
    public Image image
    {
        get
        {
            if (myImage == null)
                myImage = GetComponent<Image>();
            return myImage;
        }
    }

    private SpriteRenderer mySpriteRenderer;
    public SpriteRenderer spriteRenderer
    {
        get
        {
            if (mySpriteRenderer == null)
                mySpriteRenderer = GetComponent<SpriteRenderer>();
            return mySpriteRenderer;
        }
    }

    private Renderer myRenderer;
    public Renderer renderer
    {
        get
        {
            // The lookup is by type, so any Renderer subclass counts, including a SpriteRenderer,
            // and with several on the object GetComponent picks one.
            if (myRenderer == null)
                myRenderer = GetComponent<Renderer>();
            return myRenderer;
        }
    }

    private Rigidbody myRigidbody;
    public Rigidbody rigidbody
    {
        get
        {
            // 3D only; a Rigidbody2D on the object is not found here but through rigidbody2D.
            if (myRigidbody == null)
                myRigidbody = GetComponent<Rigidbody>();
            return myRigidbody;
        }
    }

    private Rigidbody2D myRigidbody2D;
    public Rigidbody2D rigidbody2D
    {
        get
        {
            if (myRigidbody2D == null)
                myRigidbody2D = GetComponent<Rigidbody2D>();
            return myRigidbody2D;
        }
    }

    private Collider myCollider;
    public Collider collider
    {
        get
        {
            // Matches 3D colliders only; a Collider2D is never returned.
            if (myCollider == null)
                myCollider = GetComponent<Collider>();
            return myCollider;
        }
    }

}
