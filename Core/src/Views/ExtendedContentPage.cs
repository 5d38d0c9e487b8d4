using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Pagina extendida con opciones de barra de navegacion, gestos y teclado
    /// </summary>
    public class ExtendedContentPage : ContentPage
    {

        /// <summary>
        /// Left bar button title
        /// </summary>
        public static readonly BindableProperty LeftBarButtonTitleProperty = BindableProperty.Create(
            propertyName: "LeftBarButtonTitle",
            returnType: typeof(string),
            declaringType: typeof(ExtendedContentPage),
            defaultValue: "",
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Left bar button command
        /// </summary>
        public static readonly BindableProperty LeftBarButtonCommandProperty = BindableProperty.Create(
            propertyName: "LeftBarButtonCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(ExtendedContentPage),
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Disable the back button
        /// </summary>
        public static readonly BindableProperty DisableLeftBarButtonProperty = BindableProperty.Create(
            propertyName: "DisableLeftBarButton",
            returnType: typeof(bool),
            declaringType: typeof(ExtendedContentPage),
            defaultValue: false,
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Indica si se muestra el icono de flecha de regreso
        /// </summary>
        public static readonly BindableProperty ShowIconLeftButtonProperty = BindableProperty.Create(
            propertyName: " ShowIconLeftButton",
            returnType: typeof(bool),
            declaringType: typeof(ExtendedContentPage),
            defaultValue: false,
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ShowGrayBarProperty = BindableProperty.Create(
            propertyName: " ShowIconLeftButton",
            returnType: typeof(bool),
            declaringType: typeof(ExtendedContentPage),
            defaultValue: false,
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay);


        /// <summary>
        /// There is no default value, so SwipeLeftAction is null until it is set. Code that reads
        /// it must check for null.
        /// </summary>
        public static readonly BindableProperty SwipeLeftActionProperty = BindableProperty.Create(
            propertyName: "SwipeLeftAction",
            returnType: typeof(Action),
            declaringType: typeof(ExtendedContentPage),
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay
        );


        /// <summary>
        /// There is no default value, so SwipeRightAction is null until it is set.
        /// </summary>
        public static readonly BindableProperty SwipeRightActionProperty = BindableProperty.Create(
            propertyName: "SwipeRightAction",
            returnType: typeof(Action),
            declaringType: typeof(ExtendedContentPage),
            propertyChanged: null,
            defaultBindingMode: BindingMode.OneWay
        );

        /// <summary>
        /// Nombre para el titulo del boton de la izquierda
        /// </summary>
        /// <value>The left bar button title.</value>
        public string LeftBarButtonTitle
        {
            get { return (string)GetValue(LeftBarButtonTitleProperty); }
            set { SetValue(LeftBarButtonTitleProperty, value); }
        }

        /// <summary>
        ///  Comando para ejecutar a la hora de apretar el boton de la izquierda
        /// </summary>
        /// <value>The left bar button command.</value>
        public ICommand LeftBarButtonCommand
        {
            // This is null unless a command has been bound or assigned.
            get { return (ICommand)GetValue(LeftBarButtonCommandProperty); }
            set { SetValue(LeftBarButtonCommandProperty, value); }
        }

        /// <summary>
        /// Indica si deshabilita el boton de la izquierda
        /// </summary>
        public bool DisableLeftBarButton
        {
            get { return (bool)GetValue(DisableLeftBarButtonProperty); }
            set { SetValue(DisableLeftBarButtonProperty, value); }
        }

        /// <summary>
        /// Indica si despliega el icono de flecha para atras
        /// </summary>
        /// <value>The show icon left button.</value>
        public bool ShowIconLeftButton
        {
            get { return (bool)GetValue(ShowIconLeftButtonProperty); }
            set { SetValue(ShowIconLeftButtonProperty, value); }
        }



        public bool ShowGrayBar
        {
            get { return (bool)GetValue(ShowGrayBarProperty); }
            set { SetValue(ShowGrayBarProperty, value); }
        }

        /// <summary>
        /// Manejar el cambio nombre del titulo
        /// </summary>
        public EventHandler ChangeTitle;

        /// <summary>
        /// Called when [change title].
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void OnChangeTitle(object sender, EventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference. ChangeTitle is a public field, not an event,
            // so any code can replace or clear it.
            var handler = ChangeTitle;

            if (handler != null)
            {
                // The page itself is passed as sender, not the sender given to this method.
                handler(this, e);
            }
        }

        public event EventHandler OnSwipeRight;
        public event EventHandler OnSwipeLeft;
        public event EventHandler OnPageClosing;

        /// <summary>
        /// This is a public delegate field, so assigning it replaces every earlier handler.
        /// SetBackButtonTitle does nothing when it is null.
        /// </summary>
        public EventHandler<string> BackTitleChanged;
        public void SetBackButtonTitle(string backTitle)
        {
            BackTitleChanged?.Invoke(this, backTitle);
        }

        /// <summary>
        /// ShowIconLeftButton is set to true here, so pages show the back arrow even though the
        /// property default is false. A page must set it to false to hide the arrow.
        /// </summary>
        public ExtendedContentPage()
        {
            ShowIconLeftButton = true;
            // SwipeEnabled is a plain property with no BindableProperty behind it. It raises no
            // change notification, so a binding or renderer will not see later changes.
            SwipeEnabled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var type = this.GetType();
        }

        /// <summary>
        /// Overrides should call the base method, or OnPageClosing will not be raised for that
        /// page.
        /// </summary>
        public virtual void IsClosing()
        {
            OnPageClosing?.Invoke(this, new EventArgs());
        }


        public Action SwipeRightAction
        {
            get { return (Action)GetValue(SwipeRightActionProperty); }
            set { SetValue(SwipeRightActionProperty, value); }
        }

        public Action SwipeLeftAction
        {
            get { return (Action)GetValue(SwipeLeftActionProperty); }
            set { SetValue(SwipeLeftActionProperty, value); }
        }

        public bool SwipeEnabled { get; set; }
        /// <summary>
        /// Invoke the right swipe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="item"></param>
        public void InvokeSwipeRightEvent(object sender, object item)
        {
            // The caller's sender is passed on as it is, and the handler always gets empty
            // EventArgs.
            if (OnSwipeRight != null)
            {
                OnSwipeRight.Invoke(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Invoke the left swipe event
        /// </summary>
        public void InvokeSwipeLeftEvent(object sender, object item)
        {
            // Same rule as the right swipe: sender is passed on and the args are empty.
            if (OnSwipeLeft != null)
            {
                OnSwipeLeft.Invoke(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Called when the keyboard is showing
        /// </summary>
        public virtual void KeyboardShowing(KeyboardVisibleEventArgs args)
        {

        }

        /// <summary>
        /// Called when the keyboard is hiding
        /// </summary>
        public virtual void KeyboardHiding(KeyboardVisibleEventArgs args)
        {

        }


        /// <summary>
        /// nameof keeps the registered name in step with the IsStartPage property. The default is
        /// false.
        /// </summary>
        public static readonly BindableProperty IsStartPageProperty = BindableProperty.Create(nameof(IsStartPage), typeof(bool), typeof(ExtendedContentPage), false);

        public bool IsStartPage
        {
            get => (bool)GetValue(IsStartPageProperty);
            set => SetValue(IsStartPageProperty, value);
        }
    }
}
