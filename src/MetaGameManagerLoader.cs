using UnityEngine;

// utility script not to allow duplicates of MetaGameManager
public class MetaGameManagerLoader : MonoBehaviour
{
    public GameObject metaGameManager;

    void Awake()
    {
        //making sure there is only one copy of the MetaGameManager object
        if (MetaGameManager.instance == null)
        {
            Instantiate(metaGameManager);
        }
    }
}
