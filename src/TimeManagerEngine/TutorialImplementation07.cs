/*
 * Zeroes the movement-speed boost cooldown on wake so the boost is ready at once, and advances
 * when a tutorial button is clicked. Each frame it checks until the speed coefficient leaves 1,
 * then hides the panel and advances once.
 */
namespace TimeManagerEngine
{
    public class TutorialImplementation07 : TutorialImplementation
    {
        bool firstStep = true;

        protected override void Awake()
        {
            base.Awake();
            wqLocalSingletonBehaviour<BoostsManager>.I.boosts[BoostsManager.BoostType.MovementSpeed].RemainingCooldownTime = 0.1f;
        }

        private void OnTutorialButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);
            Next();
        }

        private void Update()
        {
            if (firstStep && wqLocalSingletonBehaviour<BoostsManager>.I.MovementSpeedCoeff != 1)
            {
                HideCurrent();
                Next();
                firstStep = false;
            }
        }
    }
}
