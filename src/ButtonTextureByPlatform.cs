/*
 * Shows a keyboard or gamepad icon on its sprite to match the current input type, and in online
 * play can hide that icon. Update delays each switch. When the input type stops matching the shown
 * icon, a timer starts. The icon swaps only if the mismatch still holds once the timer reaches the
 * cooldown. If the input went back to the shown type, the timer resets instead. LateUpdate runs
 * after this and applies the online rules that decide whether the sprite is visible.
 */
using UnityEngine;

public class ButtonTextureByPlatform : MonoBehaviour
{
    public bool OnlineEnableForServer;
    public bool OnlineEnableForMyTurn;

    public Sprite PcSprite;
    public Sprite ControllerSprite;

    public float PcSpriteAspect = 1;
    public float ControllerSpriteAspect = 1;

    UI2DSprite mSprite;

    bool mIsController;


    /// <summary>
    /// Static, so every instance shares this cooldown.
    /// </summary>
    public static float mChangeIconCooldown = 0.5f;
    float mChangeTimer;

    bool mTimerCounting; 

    void Start()
    {
        // With neither sprite assigned, mSprite stays null and Update does nothing.
        if (PcSprite == null && ControllerSprite == null) {
            Debug.LogWarning("Warning, platform sprites not assigned");
            return;
        }

        mSprite = GetComponent<UI2DSprite>();

        if (!InputManager.Instance.IsCurrentControlTypeController()) {
            SetPc();
        }
        else {
            SetController();
        }
    }

    void Update()
    {
        if (mSprite != null) {
            if (mTimerCounting) {
                mChangeTimer += Time.deltaTime;
            }


            // Example: the icon shows a controller and the input type stops being controller, so
            // the timer starts. After 0.5 s, if the input is still not controller, SetPc swaps the
            // icon. If a controller was used again in the meantime, the timer clears.
            if (mIsController) {
                if (!mTimerCounting) {
                    if (!InputManager.Instance.IsCurrentControlTypeController()) {
                        mTimerCounting = true;
                    }
                }
                else {
                    if (mChangeTimer >= mChangeIconCooldown) {
                        if (!InputManager.Instance.IsCurrentControlTypeController()) {
                            SetPc();
                        }
                        else {
                            mChangeTimer = 0;
                            mTimerCounting = false;
                        }
                    }
                }
            }
            else {
                if (!mTimerCounting) {
                    if (InputManager.Instance.IsCurrentControlTypeController()) {
                        mTimerCounting = true;
                    }
                }
                else {
                    if (mChangeTimer >= mChangeIconCooldown) {
                        if (InputManager.Instance.IsCurrentControlTypeController()) {
                            SetController();
                        }
                        else {
                            mChangeTimer = 0;
                            mTimerCounting = false;
                        }
                    }
                }
            }
        }
    }

    void LateUpdate() {
        if (mSprite == null) {
            return;
        }

        if (OnlineEnableForServer) {
            // The icon is visible only when the local online player is the server.
            if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null) {
                mSprite.enabled = GeneralManager.Instance.LocalOnlinePlayer.isServer;
            }
        }
        else if (OnlineEnableForMyTurn) {
            if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode && GameManager.Instance != null) {
                // The icon is visible only when the current player's colour maps to a local player
                // number, meaning the result is not -1.
                mSprite.enabled = GeneralManager.Instance.GetPlayerLocalNumber(GameManager.Instance.CurrentPlayerColor, true) != -1;
            }
        }
    }

    void SetController() {
        // Resets the delay so the next mismatch starts timing from zero.
        mChangeTimer = 0;
        mTimerCounting = false;

        mSprite.sprite2D = ControllerSprite;

        mSprite.aspectRatio = ControllerSpriteAspect;

        mIsController = true;
    }

    void SetPc() {
        // Resets the delay so the next mismatch starts timing from zero.
        mChangeTimer = 0;
        mTimerCounting = false;

        mSprite.sprite2D = PcSprite;

        mSprite.aspectRatio = PcSpriteAspect;

        mIsController = false;
    }

}
