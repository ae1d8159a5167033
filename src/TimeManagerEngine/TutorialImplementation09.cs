/*
 * Advances the tutorial on the third queue-button click only, with later queue clicks not
 * advancing, and on every dequeue click. Each click first goes to ObjButton_Clicked.
 */
namespace TimeManagerEngine
{
    public class TutorialImplementation09 : TutorialImplementation
    {
        int resourcesPicked = 0;

        public void OnActionQueueButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            resourcesPicked++;
            if (resourcesPicked == 3)
            {
                Next();
            }
        }

        public void OnActionDequeuButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);
            Next();
        }
    }
}
