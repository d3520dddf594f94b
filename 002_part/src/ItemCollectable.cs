/*
 * A collectable egg identified by its enum value's name. At Start it destroys itself if the
 * current session already lists that id or is in Hardcore mode. Collecting hands it to
 * LevelManager to be saved.
 */
using UnityEngine;

public class ItemCollectable : Item
{
    public string pointsToAdd = "1000";

    public enum eggNames
    {
        eggCatarina,
        eggDavid,
        eggFatima,
        eggHenry,
        eggNuno,
        eggPedro,
        eggRasteiro,
        eggSergio,
    }

    public eggNames eggName;

    /// <summary>
    /// Enum names act as the saved ids, so renaming a value stops matching entries saved under the
    /// old name.
    /// </summary>
    public string eggId
    {
        get { return eggName.ToString(); }
    }

    [Space(20)]
    public string description = string.Empty;


    public void Start()
	{
        bool obtained = StaticGlobals.GetCurrentGameSession().collectablesGotten.Contains(this.eggId);

		if(obtained || StaticGlobals.GetCurrentGameSession().mode == StaticGlobals.GameMode.Hardcore)
        {
            Object.Destroy(gameObject);
        }
    }

    public override void Collect()
    {
        LevelManager.Instance.SaveCollectable(this);
    }

    [System.Serializable]
    public class CollectableInfo
    {
        public string collectableID;

        public CollectableInfo(ItemCollectable collectable, bool obtained)
        {
            collectableID = collectable.eggId;
        }
    }
}
