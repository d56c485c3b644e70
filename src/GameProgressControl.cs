using System;
using System.Collections.Generic;
using Facebook.Unity;
using Proto;
using Utility;

/// <summary>
/// Moves the progress kept on the server under a Facebook account to this device.
/// </summary>
public class GameProgressControl : Singleton<GameProgressControl>
{
    public enum HandleResult
    {
        Succeed,
        Failed,
    }

    /// <summary>
    /// With signIn the player first signs in to Facebook (its user id becomes PlayerMgr.fbUserId);
    /// then the progress of that account is requested and, on success, becomes this player's:
    /// its id, its player data, saved at once.
    /// </summary>
    public void CallBackFBLogin4Transfer(bool signIn, Action<HandleResult> callBack)
    {
        if (!signIn)
        {
            Transfer(callBack);
            return;
        }
        SignInFB(() => Transfer(callBack), () => callBack(HandleResult.Failed));
    }

    /// <summary>
    /// Signs in to Facebook; the account's user id becomes PlayerMgr.fbUserId.
    /// </summary>
    public void SignInFB(Action signedIn, Action failed)
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, (ILoginResult result) =>
        {
            if (result.Error != null || result.Cancelled || result.AccessToken == null)
            {
                failed();
                return;
            }
            Singleton<PlayerMgr>.Instance.fbUserId = result.AccessToken.UserId;
            signedIn();
        });
    }

    private void Transfer(Action<HandleResult> callBack)
    {
        NetworkSendManager.Instance.SendTransferProgressWithFB(Singleton<PlayerMgr>.Instance.fbUserId, (ProtoResponseBasic respn) =>
        {
            if (respn.resultCode != 1)
            {
                callBack(HandleResult.Failed);
                return;
            }
            TransferProgressWithFBRespons response = (TransferProgressWithFBRespons)respn;
            GameSaveManager.Instance.localSettingData.playerGUID = response.newGuid;
            Singleton<PlayerMgr>.Instance.ApplyPlayerData(response.playerData);
            GameSaveManager.Instance.SaveGameData();
            callBack(HandleResult.Succeed);
        });
    }
}
