/*
 * Registers itself as the static Instance while it exists and clears it on destroy; every
 * BaseWindow lifecycle override is empty.
 */
using UnityEngine;

public class PlayerWindow : BaseWindow
{
    public static PlayerWindow Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public override void OnInit()
    {
    }
    public override void OnPreShow(object param = null)
    {
        
    }
    public override void OnShow(object param = null)
    {
    }
    public override void OnHide()
    {
    }
}
