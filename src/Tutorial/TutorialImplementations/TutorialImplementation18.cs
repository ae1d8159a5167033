/*
 * The hidden-object tutorial. Its hidden button clicks the hidden object under it. Until the
 * tutorial is over (isOverTime), a click on the hidden object is taken by the tutorial instead
 * of collecting it: TakenObject moves the tutorial on and the object stays in place; once the
 * last step is done, the object is collected as usual.
 */
using TimeManagerEngine;

namespace Tutorial.TutorialImplementations
{
    public class TutorialImplementation18 : TutorialImplementationHiddenButton<HiddenObject>
    {
        public bool isOverTime;

        public void TakenObject()
        {
            Next();
        }

        protected override void OnFinish()
        {
            isOverTime = true;
        }
    }
}
