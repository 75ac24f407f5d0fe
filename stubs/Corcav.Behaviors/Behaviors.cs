// Stand-in for Corcav.Behaviors (not served): attached behaviors that turn a view's event into a
// command bound against the view's binding context.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Corcav.Behaviors
{
    public static class Interaction
    {
        public static readonly BindableProperty BehaviorsProperty = BindableProperty.CreateAttached(
            "Behaviors", typeof(BehaviorCollection), typeof(Interaction), null, propertyChanged: (view, oldValue, newValue) =>
            {
                foreach (var behavior in (BehaviorCollection)newValue)
                {
                    behavior.Attach((View)view);
                }
            });

        public static BehaviorCollection GetBehaviors(BindableObject view) => (BehaviorCollection)view.GetValue(BehaviorsProperty);

        public static void SetBehaviors(BindableObject view, BehaviorCollection value) => view.SetValue(BehaviorsProperty, value);
    }

    public class BehaviorCollection : Collection<EventToCommand>
    {
    }

    public class EventToCommand : BindableObject
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommand));

        public string EventName { get; set; }

        public bool PassEventArgument { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        internal void Attach(View view)
        {
            BindingContext = view.BindingContext;
            view.BindingContextChanged += (sender, args) => BindingContext = view.BindingContext;
            var handler = GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            var eventInfo = view.GetType().GetRuntimeEvent(EventName);
            eventInfo.AddEventHandler(view, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        void OnEvent(object sender, EventArgs args)
        {
            var parameter = PassEventArgument ? args : null;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}
