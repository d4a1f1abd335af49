/*
 * Caches one SpriteFont per font definition asset: the first request for an asset builds and
 * stores a font, and later requests return the stored one.
 */
using UnityEngine;

public static class FontStore
{
    static SpriteFont[] fonts = new SpriteFont[0];
    public static SpriteFont GetFont(TextAsset fontDef)
    {
        if (fontDef == null)
        {
            return null;
        }

        for (int i = 0; i < fonts.Length; i++)
        {
            if (fonts[i].fontDef == fontDef)
            {
                // Outside play mode the cached entry is rebuilt on every lookup, so the returned
                // font reflects the asset's current contents.
                if (( Application.isPlaying == false ) ){
                    fonts[i] = new SpriteFont(fontDef);
                }
                return fonts[i];
            }
        }
        Debug.Log("----- NO UNITY_IPHONE! ");
        Debug.Log("----- GetFont new SpriteFont Before");
        
        SpriteFont newFont = new SpriteFont(fontDef);        
        Debug.Log("----- GetFont new SpriteFont After");
        AddFont(newFont);
        return newFont;
    }

    static void AddFont(SpriteFont f)
    {
        int currLen = fonts.Length;
        // The array grows by exactly one slot, so every new font copies the whole array.
        SpriteFont[] fonts2 = new SpriteFont[currLen + 1];
        fonts.CopyTo(fonts2, 0);
        fonts2[currLen] = f;
        fonts = fonts2;
    }

}
