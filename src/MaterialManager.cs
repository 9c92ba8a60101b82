/*
 * Lazily loads two shared materials from Resources and caches them in static fields. Static
 * helpers assign them to Image or RawImage. A failed load leaves the field null, so the next
 * access tries to load again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialManager
{
    static Material _normalMat;
    static Material _grayMat;
    public static Material normalMat
    {
        get
        {
            if (_normalMat == null)
            {
                // The "as" cast yields null when the asset is missing or is not a Material.
                _normalMat = Resources.Load("Materials/normal") as Material;
            }
            return _normalMat;
        }
    }

    public static Material grayMat
    {
        get
        {
            if (_grayMat == null)
            {
                _grayMat = Resources.Load("Materials/gray") as Material;
            }
            return _grayMat;
        }
    }

    public static void SetNormalMat(Image img)
    {
        img.material = normalMat;
    }

    public static void SetNormalMat(RawImage img)
    {
        img.material = normalMat;
    }

    public static void SetGrayMat(Image img)
    {
        img.material = grayMat;
    }

    public static void SetGrayMat(RawImage img)
    {
        img.material = grayMat;
    }
}
