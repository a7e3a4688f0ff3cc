/*
 * Overrides UNET state sync so this behaviour writes and reads no data, reporting nothing changed
 * whether or not forceAll is set.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
  #region ISyncServer

  public override bool OnSerialize(NetworkWriter writer, bool forceAll)
  {
    if (forceAll)
    {
      return false;
    }
    else
    {
      return false;
    }
  }

  public override void OnDeserialize(NetworkReader reader, bool initialState)
  {
  }

  #endregion
}
