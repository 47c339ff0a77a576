using UnityEngine;

public class KnowledgeBaseControl : MonoSingleton<KnowledgeBaseControl>
{
    [SerializeField] GameObject _goRoot;

    protected override void Initial()
    {

    }

    protected override void Destroy()
    {

    }

    public void Activate()
    {
        _goRoot.SetActive(true);
    }

    public void Deactivate()
    {
        _goRoot.SetActive(false);
    }
}
