/*
 * Shows a map button for a group of levels once the player reaches fromLvl. Stars earned from
 * fromLvl up to toLvl decide whether the button stays or the hidden-objects sprite appears. It
 * refreshes on the map manager's button-update event, which is subscribed in Start and removed in
 * OnDestroy only when the manager exists. A click either selects the level and refreshes all
 * buttons, or fills the star counter, opens its panel and blocks map input.
 */
using TimeManagerEngine;
using UniRx;
using UnityEngine;


public class HiddenMapLevelButton : MonoBehaviour
{
    [SerializeField]
    private int startsForShow;
    [SerializeField]
    private int fromLvl;
    [SerializeField]
    private int toLvl;
    [SerializeField]
    private int number;

    [SerializeField]
    private tk2dSprite objectsToHide;
    [SerializeField]
    private tk2dTextMesh stars;
    [SerializeField]
    private tk2dTextMesh level;

    [SerializeField]
    private GameObject button;

    private void Start()
    {
        if (wqLocalSingletonBehaviour<MetaMapManager>.Inited)
        {
            wqLocalSingletonBehaviour<MetaMapManager>.Instance.OnMapButtonUpdate += OnButtonUpdate;
        }

        // Called once directly, so the state is correct even if no manager event ever fires.
        OnButtonUpdate();
    }

    private void OnDestroy()
    {
        if (wqLocalSingletonBehaviour<MetaMapManager>.Inited)
        {
            wqLocalSingletonBehaviour<MetaMapManager>.Instance.OnMapButtonUpdate -= OnButtonUpdate;
        }
    }

    private void OnButtonUpdate()
    {
        gameObject.SetActive(Player.I.MaxAvailableLevel >= fromLvl);
        // Star counts per level index, taken from the selected profile.
        var levels = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].levelStars;
        // Example: fromLvl 10 and toLvl 15 sum the positive stars at indexes 10 to 14; stars of 3,
        // 0, 2, 3, 1 give 9.
        var sum = levels.Skip(fromLvl).Take(toLvl - fromLvl).Where(s => (s > 0)).Sum();
        // True only when no level anywhere in the profile's list has zero or fewer stars.
        bool areAllStarsAquired = !levels.Any(l => l <= 0);

        var color = objectsToHide.color;
        color.a = sum >= startsForShow && areAllStarsAquired ? 1f : 0f;

        // The button shows while the sum is below the threshold; the sprite shows once the
        // threshold is met and the level is reached.
        button.gameObject.SetActive(sum < startsForShow);
        objectsToHide.gameObject.SetActive(sum >= startsForShow && Player.I.MaxAvailableLevel >= fromLvl);
    }

    public void OnButtonClicked()
    {
        var sum = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].levelStars.Skip(fromLvl)
            .Take(toLvl - fromLvl).Where(s => (s > 0)).Sum();
        level.text = number.ToString();
        stars.text = $"{sum}/{startsForShow}";

        // The comparison is strict: with startsForShow 9, a sum of 9 still takes the panel branch.
        if (sum > startsForShow)
        {
            if (Player.Instance.MaxAvailableLevel >= number)
            {
                Player.Instance.CurrentLevel = number;
            }

            wqLocalSingletonBehaviour<MetaMapManager>.Instance.UpdateButtons();
        }
        else
        {
            // Resets the level text about one frame later on the unscaled scheduler.
            Scheduler.MainThreadIgnoreTimeScale.Schedule(Scheduler.MainThreadIgnoreTimeScale.Now.AddSeconds(Time.deltaTime), (_) =>
            {
                level.text = number.ToString();
            });
            // Enables the object three levels above the stars text, which contains it.
            stars.transform.parent.parent.parent.gameObject.SetActive(true);
            wqLocalSingletonBehaviour<MetaMapManager>.Instance.BlockInput();
        }
    }
}
