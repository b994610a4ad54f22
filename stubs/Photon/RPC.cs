// Stand-in for the [RPC] attribute of Photon PUN classic: marks the methods that PhotonView.RPC may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute {
}
