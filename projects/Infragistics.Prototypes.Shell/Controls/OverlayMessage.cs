/*
 * Shows an overlay only for long-running work, driven by the IsOpenInProgress property. Each
 * change to that property schedules UpdateIsOpenStatus on the dispatcher. While work is in
 * progress, it starts a pre-delay timer, and the overlay opens only if the work is still running
 * when that timer ticks. Once open, a post-delay timer keeps it visible for at least two seconds
 * before it may close. Work that ends before the pre-delay elapses never opens the overlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
  public class OverlayMessage : ContentControl
  {
    #region Constants, Fields, and Properties

    /// <summary>
    /// Fixed minimum time the overlay stays open once shown, and also the default for
    /// PreDelaySeconds.
    /// </summary>
    private const Double IsOpenPostDelayInSeconds = 2.0;
    private static readonly ILog _Log = LogFactory.GetLogger(typeof(OverlayMessage));

    /// <summary>
    /// The Closed event fires only when IsOpen is set to false through this setter. It fires every
    /// time, even if IsOpen was already false. Bindings or styles that set IsOpenProperty directly
    /// skip the setter.
    /// </summary>
    public Boolean IsOpen
    {
      get { return (Boolean)GetValue(IsOpenProperty); }
      set
      {
        SetValue(IsOpenProperty, value);

        if (!value && Closed != null)
          Closed(this, EventArgs.Empty);
      }
    }

    public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(Boolean), typeof(OverlayMessage),
                                                                                           new PropertyMetadata(false));
    public event EventHandler Closed;

    public Boolean IsOpenInProgress
    {
      get { return (Boolean)GetValue(IsOpenInProgressProperty); }
      set { SetValue(IsOpenInProgressProperty, value); }
    }

    /// <summary>
    /// Changing this property schedules the open or close logic rather than applying it
    /// synchronously.
    /// </summary>
    public static readonly DependencyProperty IsOpenInProgressProperty = DependencyProperty.Register("IsOpenInProgress", typeof(Boolean),
                                                                                                     typeof(OverlayMessage),
                                                                                                     new PropertyMetadata(false,
                                                                                                                          OnIsOpenInProgressChanged));

    public String Description
    {
      get { return (String)GetValue(DescriptionProperty); }

      set { SetValue(DescriptionProperty, value); }
    }

    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(String), typeof(OverlayMessage),
                                                                                                 new PropertyMetadata(null));

    public String Title
    {
      get { return (String)GetValue(TitleProperty); }

      set { SetValue(TitleProperty, value); }
    }

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(String), typeof(OverlayMessage),
                                                                                          new PropertyMetadata(null));

    public Double PreDelaySeconds
    {
      get { return (Double)GetValue(PreDelaySecondsProperty); }

      set { SetValue(PreDelaySecondsProperty, value); }
    }

    /// <summary>
    /// A change rebuilds the pre-delay timer so that the new interval applies on its next start.
    /// </summary>
    public static readonly DependencyProperty PreDelaySecondsProperty = DependencyProperty.Register("PreDelaySeconds", typeof(Double), typeof(OverlayMessage),
                                                                                          new PropertyMetadata(IsOpenPostDelayInSeconds,
                                                                                                               OnPreDelaySecondsChanged));

    /// <summary>
    /// Created in OnApplyTemplate, or by a PreDelaySeconds change, so UpdateIsOpenStatus depends on
    /// one of those having run first.
    /// </summary>
    DispatcherTimer _isOpenPreDelay;
    DispatcherTimer _isOpenPostDelay;
    #endregion

    #region Event Handlers

    /// <summary>
    /// Each template application creates a fresh pair of timers. The pre-delay timer uses the
    /// current PreDelaySeconds, and the post-delay timer uses the fixed two seconds.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      _isOpenPreDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(this.PreDelaySeconds) };
      _isOpenPreDelay.Tick += this.IsOpenPreDelayTick;

      _isOpenPostDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(IsOpenPostDelayInSeconds) };
      _isOpenPostDelay.Tick += this.IsOpenPostDelayTick;
    }
    #endregion

    #region Methods

    /// <summary>
    /// When work is in progress, this starts the pre-delay countdown. When it is not, the overlay
    /// closes at once, unless the post-delay timer is running and will close it on its tick.
    /// </summary>
    public void UpdateIsOpenStatus()
    {
      if (this.IsOpenInProgress)
        _isOpenPreDelay.Start();
      else if (!_isOpenPostDelay.IsEnabled)
        this.IsOpen = false;
    }

    #endregion

    #region Timer Events

    /// <summary>
    /// The timer is stopped first so it fires only once per start. It opens the overlay only if
    /// work is still in progress.
    /// </summary>
    void IsOpenPreDelayTick(object sender, EventArgs e)
    {
      _isOpenPreDelay.Stop();

      if (this.IsOpenInProgress)
      {
        this.IsOpen = true;
        _isOpenPostDelay.Start();
      }
    }

    /// <summary>
    /// Work still running at this tick leaves the overlay open. A later IsOpenInProgress change to
    /// false then finds this timer stopped and closes the overlay directly.
    /// </summary>
    void IsOpenPostDelayTick(object sender, EventArgs e)
    {
      if (!this.IsOpenInProgress)
        this.IsOpen = false;

      _Log.Debug("_isOpenPostDelay timer stopped");

      // This timer only runs once so stop it
      _isOpenPostDelay.Stop();
    }
    #endregion

    #region Static Event Handlers

    /// <summary>
    /// The handler of the IsOpenInProgressChanged event. Opens or closes the overlay message after a preDelay.
    /// If IsOpenInProgress is set to false while the open post-delay timer is running, that timer
    /// will handle the closing.
    /// </summary>
    /// <param name="d">The object raising the event, should be an instance of OverlayMessage.</param>
    /// <param name="e">The event's arguments.</param>
    static void OnIsOpenInProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sender = (OverlayMessage)d;
      Deployment.Current.Dispatcher.BeginInvoke(sender.UpdateIsOpenStatus);
    }

    /// <summary>
    /// Replaces the pre-delay timer with a new one that uses the new interval and the same tick
    /// handler.
    /// </summary>
    static void OnPreDelaySecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sender = (OverlayMessage)d;

      sender._isOpenPreDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(sender.PreDelaySeconds) };
      sender._isOpenPreDelay.Tick += sender.IsOpenPreDelayTick;
    }
    #endregion
  }
}
