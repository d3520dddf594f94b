// Stand-ins for Daikon Forge's concrete controls: buttons, labels, sprites and panels keeping their values.
using UnityEngine;

public class dfButton : dfControl
{
    // The space key activates a focused button as a click does.
    protected internal override void OnKeyPress(dfKeyEventArgs args)
    {
        base.OnKeyPress(args);
        if (args.KeyCode == KeyCode.Space)
            OnClick(new dfMouseEventArgs(this, dfMouseButtons.None, 1, default, Input.mousePosition, 0));
    }
}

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
        public string name;
        public Vector2 sizeInPixels;
    }
}
