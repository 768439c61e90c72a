/*
 * A world button that, on release, stores its location and opens the difficulty popup, and refuses
 * worlds that are neither owned nor free.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour
{
    private GUI3DInteractiveObject button;
    public LocationType Location;

    private void OnEnable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DInteractiveObject>();
        }
        if (this.button != null)
        {
            this.button.ReleaseEvent += new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
        }
    }

    private void OnDisable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DInteractiveObject>();
        }
        this.button.ReleaseEvent -= new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
    }

    private void OnRelease(GUI3DOnReleaseEvent evt)
    {
        Debug.Log("Current location: " + Location);
        // A world is played once the shop has it as the player's, as its card asks (ShopItem.OnRelease): bought, or free.
        ItemInfo world = Shop.Instance.GetItem((int)Location);
        if (!world.Purchased && Shop.Instance.GetItemPrice(world) != 0)
        {
            return;
        }
        // Switching to another world resets the difficulty to Easy; picking the same world keeps
        // the last difficulty, so Hard stays Hard.
        DifficultyType difficulty = LevelStartPreferences.Difficulty;
        if (LevelStartPreferences.Location != Location)
        {
            difficulty = DifficultyType.Easy;
        }
        LevelStartPreferences.SelectLocation(Location, difficulty);
        // The SelectDifficulty buttons read this stored location when confirming.
        GUI3DPopupManager.Instance.ShowPopup("SelectDifficulty");
    }
}
