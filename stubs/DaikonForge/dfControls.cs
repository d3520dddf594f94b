// Stand-ins for Daikon Forge's concrete controls: buttons, labels, sprites and panels keeping their values.
using UnityEngine;

public class dfButton : dfControl { }

public class dfLabel : dfControl
{
    [field: SerializeField] public string Text { get; set; } = "";
    [field: SerializeField] public bool ShowGradient { get; set; }
    [field: SerializeField] public Color BottomColor { get; set; } = Color.white;
}

public class dfRichTextLabel : dfControl { }

public class dfPanel : dfControl { }

public class dfScrollPanel : dfControl
{
    [field: SerializeField] public Vector2 ScrollPosition { get; set; }
}

public class dfSprite : dfControl
{
    // The sprite's art info from the atlas; there is no atlas art here, so the host sets it (null: no sprite).
    [field: SerializeField] public dfAtlas.ItemInfo SpriteInfo { get; set; }
}

public class dfAtlas : MonoBehaviour
{
    [System.Serializable]
    public class ItemInfo
    {
        public Vector2 sizeInPixels;
    }
}
