using System;
using UnityEngine;

public class RoomButton : MonoBehaviour
{
    public UIButton Button;
    public UILabel Label;
    public RoomInfo RoomInfo;

    public string Password;

    /// <summary>
    /// A full room is rejected here. A passworded room opens the password window instead of
    /// joining. The button stays disabled after the click.
    /// </summary>
    public void OnClickBtn()
    {
        if(RoomInfo.playerCount == RoomInfo.maxPlayers)
        {
            Debug.Log("There're max players in the room");
            return;
        }

        Button.enabled = false;
        Debug.Log("Room Clicked");

        if (String.IsNullOrEmpty(Password))
        {
            PhotonNetwork.JoinRoom(RoomInfo.name);
        }
        else
        {
            WindowManager.instance.ShowWindow(typeof (RequestPasswordWindow), null);
            var pwdWindow = RequestPasswordWindow.instance;
            if (pwdWindow != null)
            {
                pwdWindow.FocusedRoomInfo = RoomInfo;
            }
        }
    }
}
