/*
 * Lets the player type, submit or clear a room password kept in the static pass, and returns to
 * RoomCreateWindow. OnShow re-enables the three buttons that ShowCreateRoomWindow disables on
 * leaving, so each visit starts with them active.
 */
using UnityEngine;

public class PasswordWindow : BaseWindow
{

  public UILabel Password_Label;
  public UIButton Submit_Btn;
  public UIButton SetPassword_BTN;
  public UIButton ClearPassword_BTN;

  public static string pass = null;

  public override void OnShow( object param = null )
  {
    // An unset or cleared pass shows placeholder text in the label instead of a password.
    if (string.IsNullOrEmpty(pass))
    {
      Password_Label.text = "Enter password here...";
    }
    else
    {
      Password_Label.text = pass;
    }

    Submit_Btn.enabled = true;
    SetPassword_BTN.enabled = true;
    ClearPassword_BTN.enabled = true;
  }

  public void PasswordSubmit()
  {
    pass = Password_Label.text;    
  }

  public void OnBtnBackClick() {
    ShowCreateRoomWindow(false);    
  }

  public void OnBtnSetPasswordClick()
  {
    ShowCreateRoomWindow(true);    
  }

  public void OnBtnClearPasswordClick()
  {
    pass = string.Empty;
    ShowCreateRoomWindow(true);        
  }
  
  private void ShowCreateRoomWindow(bool save_pass)
  {
    // Only the set and clear paths copy pass into RoomCreateWindow.pass; the back path leaves that
    // value unchanged.
    if ( save_pass )
      RoomCreateWindow.pass = pass;
    
    WindowManager.Instance.ShowWindow(typeof(RoomCreateWindow),
                                  new WindowShowParams(true, false));

    ClearPassword_BTN.enabled = false;
    Submit_Btn.enabled = false;
    SetPassword_BTN.enabled = false;
  }

}
