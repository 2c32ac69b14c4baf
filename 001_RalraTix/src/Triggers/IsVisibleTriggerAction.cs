/*
 * Trigger action that shows or hides the element it is attached to, according to the IsMakeVisible
 * value set on the action.
 */
using Xamarin.Forms;

namespace RalraTix.Triggers
{
    public class IsVisibleTriggerAction : TriggerAction<VisualElement>
    {
        public bool IsMakeVisible { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            if (IsMakeVisible)
                sender.IsVisible = true;
            else
                sender.IsVisible = false;
        }
    }
}
