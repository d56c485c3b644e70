using UnityEngine;

/// <summary>
/// The like button of a custom level's complete panel; a click praises the level once.
/// </summary>
public class PP_LikeButton : MonoBehaviour
{
    public UISprite icon;
    public string likeSpr = "Icon_Like";
    public string likedSpr = "Icon_Liked";
    bool isLiked;

    public void ShowLikeButton()
    {
        gameObject.SetActive(true);
        isLiked = false;
        icon.spriteName = likeSpr;
    }

    void OnClick()
    {
        if (isLiked)
        {
            return;
        }
        NetworkSendManager.Instance.SendLevelPraise(CustomEditorLevelManager.instance.cusLevelInfo.levelGUID, (response) =>
        {
            if (response.resultCode == 1)
            {
                isLiked = true;
                icon.spriteName = likedSpr;
            }
        });
    }
}
