/*
 * Joins the room behind a list button when clicked. Full rooms are refused and rooms without a
 * password are joined at once. Password rooms instead open the password window and hand it the
 * room info.
 */
using System;
using UnityEngine;

public class RoomButton : MonoBehaviour
{
    public UIButton Button;
    public UILabel Label;
    public RoomInfo RoomInfo;

    public string Password;

    public void OnClickBtn()
    {
        if(RoomInfo.playerCount == RoomInfo.maxPlayers)
        {
            Debug.Log("There're max players in the room");
            return;
        }

        // Disabled before joining, so a further click cannot reach JoinRoom while it stays
        // disabled.
        Button.enabled = false;
        Debug.Log("Room Clicked");

        if (String.IsNullOrEmpty(Password))
        {
            PhotonNetwork.JoinRoom(RoomInfo.name);
        }
        else
        {
            WindowManager.Instance.ShowWindow(typeof (RequestPasswordWindow), null);
            var pwdWindow = RequestPasswordWindow.Instance;
            if (pwdWindow != null)
            {
                pwdWindow.ri = RoomInfo;
            }
        }
    }
}
