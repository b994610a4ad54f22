/*
 * Asks for the password of room ri before joining it. Instance is non-null only between OnShow and
 * OnHide.
 */
using UnityEngine;

public class RequestPasswordWindow : BaseWindow 
{
  
  public UIButton Accept_Btn;
  public UIButton Back_Btn;
  
  public UILabel password_label;
  public static RequestPasswordWindow Instance = null;
  
  public RoomInfo ri;

  public override void OnShow( object param = null )
  {
    Instance = this;
    Accept_Btn.enabled = true;
    Back_Btn.enabled = true;
  }
  
  public override void OnHide()
  {
    Instance = null;
  }
  
  public void OnClickBackBtn()
  {
    WindowManager.Instance.ShowWindow(typeof(ChangeSceneWindow), true);
    Accept_Btn.enabled = false;
    Back_Btn.enabled = false;
  }
  
  public void OnClickSetBtn()
  {
    // The join goes ahead only if the room has a "password" custom property whose string equals
    // the label text exactly. A room without that property always fails. On failure a message box
    // opens and both buttons stay enabled so the player can retry.
    if (!(ri.customProperties.ContainsKey("password") && ri.customProperties["password"].ToString() == password_label.text))
    {
      WindowManager.Instance.ShowWindow( typeof(MessageBox), new WindowShowParams(false, "Invalid password") );
      return;
    }

    Accept_Btn.enabled = false;
    Back_Btn.enabled = false;
    PhotonNetwork.JoinRoom(ri.name);
    
  }
}
