/*
 * Schedules a one-time background warm-up that loads the Graph control and its skin styles before
 * they are first needed. CreateWarmUpActivities looks up the default skin provider and returns a
 * single activity. That activity builds an invisible window on its own STA thread and shows a
 * Graph with a minimal renderable in it. It then runs a dispatcher loop until the graph has
 * loaded, been sized and rendered. Clearing the window content then unloads the graph, closes the
 * window and exits the loop, and a timeout token can also end the loop. OnComplete joins that
 * thread.
 */
namespace NationalInstruments.Restricted.Shell
{
    using System.Data.Common;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using NationalInstruments;
    using System.Linq;
    using System.Windows;
    using NationalInstruments.Composition;
    using NationalInstruments.Controls;
    using NationalInstruments.Controls.SkinProviders;
    using System.ComponentModel.Composition;
    using NationalInstruments.PanelCommon.SourceModel;
    using NationalInstruments.Core;

    /// <summary>
    /// Provides a warm up routine through which the Graph control can 
    /// go through load (i.e. implicit style load) during application setup.
    /// </summary>
    [Export(typeof(NationalInstruments.Shell.IApplicationWarmUp))]
    [PartMetadata("ExportIdentifier", ExportIdentifierKey)]
    public class GraphWarmUp : NationalInstruments.Shell.IApplicationWarmUp
    {
        /// <summary>
        /// Supplied as part metadata so that this export can be identified by key.
        /// </summary>
        public const string ExportIdentifierKey = "{BE3DFEAA-EF40-424A-9644-9AC8DDFA540C}";

        // Maintains the state if the warm up has already executed once
        static bool _executed;

        public IEnumerable<ScheduledActivity> CreateWarmUpActivities(NationalInstruments.Composition.ICompositionHost host)
        {
            // The static flag is set before the search, so only the first call in the process can
            // return an activity, even when no default skin provider is found.
            if (!_executed)
            {
                _executed = true;

                foreach (var skinProviderExport in host.GetExports<ISkinProvider, ISkinProviderInfo>())
                {
                    if (skinProviderExport.Metadata.SkinName == SkinHelpers.DefaultSkinName)
                    {
                        return new GraphWarmUpActivity(skinProviderExport.Value).ToReadOnlyList();
                    }
                }
            }

            return Array.Empty<ScheduledActivity>();
        }

        /// <summary>
        /// Performs the warm up of graph style loading.
        /// </summary>
        private sealed class GraphWarmUpActivity : ScheduledActivity
        {
            /// <summary>
            /// The activity's token cancels itself 42 seconds after construction.
            /// </summary>
            const int TimeoutMilliseconds = 42 * 1000;
            readonly Uri _skinPath;
            Thread? _backgroundThread;

            public GraphWarmUpActivity(ISkinProvider skinProvider)
                : base(ActivityResourceAffinities.UIIndependent, AsyncTaskPriority.Background, new CancellationTokenSource(TimeoutMilliseconds).Token)
            {
                // The skin path for Graph is kept as a relative Uri and later used as the source
                // of a ResourceDictionary.
                var skinPath = skinProvider.SkinPathFromType(typeof(Graph));
                _skinPath = new Uri(skinPath, UriKind.Relative);
            }

            public override bool IsValid() => true;

            /// <summary>
            /// The base completion runs first; the join then waits until the STA thread has left
            /// its dispatcher loop.
            /// </summary>
            protected override void OnComplete()
            {
                base.OnComplete();

                // Ensure that the background thread is terminated before returning Successful response.
                _backgroundThread?.Join();
            }

            /// <summary>
            /// A token that is already cancelled makes the work finish as successful without
            /// creating any UI.
            /// </summary>
            protected override Task<bool> OnDoWorkAsync()
            {
                return RunAsync(() =>
                {
                    if (CancellationToken.IsCancellationRequested)
                    {
                        return true;
                    }

                    // Sets a dispatcher context so that async continuations on this new thread are
                    // posted to its own dispatcher.
                    SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext());

                    var window = CreateWindow();
                    var graph = CreateGraphWithRenderable(window);
                    window.Content = graph;

                    // A cancellation here surfaces as a faulted task, because RunAsync catches the
                    // exception into the completion source.
                    CancellationToken.ThrowIfCancellationRequested();
                    var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                    // On cancellation, ExitAllFrames is posted to this thread's dispatcher so that
                    // Dispatcher.Run returns. Disposing the registration at the end of the lambda
                    // stops later callbacks.
                    using var registration = CancellationToken.Register(() => dispatcher.BeginInvoke(new Action(System.Windows.Threading.Dispatcher.ExitAllFrames)));
                    window.Show();

                    // Run the message loop until the initial render has completed, and the graph
                    // has been cleared from the window. Calling ExitAllFrames will break the loop.
                    System.Windows.Threading.Dispatcher.Run();

                    return true;
                }, ApartmentState.STA, out _backgroundThread).Task;
            }

            /// <summary>
            /// Runs the operation on a dedicated background thread with the given apartment state
            /// and reports its result or exception through the returned completion source. Because
            /// the thread is a background thread, it does not keep the process alive.
            /// </summary>
            private static TaskCompletionSource<T> RunAsync<T>(Func<T> operation, ApartmentState apartmentState, out Thread thread)
            {
                var completionSource = new TaskCompletionSource<T>();
                thread = new Thread(() =>
                {
                    try
                    {
                        var result = operation();
                        completionSource.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        completionSource.TrySetException(ex);
                    }

                    // Cannot return a value from the thread.
                })
                {
                    IsBackground = true
                };
                // The apartment state must be set before Start, so this order cannot change.
                thread.SetApartmentState(apartmentState);
                thread.Start();

                return completionSource;
            }

            private Window CreateWindow()
            {
                // The window is fully transparent, hidden, not activated and absent from the
                // taskbar, so showing it does not disturb the user.
                var window = new Window
                {
                    AllowsTransparency = true,
                    Opacity = 0.0,
                    ShowActivated = false,
                    ShowInTaskbar = false,
                    Visibility = Visibility.Hidden,
                    WindowStyle = WindowStyle.None
                };
                // Closing the window exits every dispatcher frame, which ends the Dispatcher.Run
                // call in OnDoWorkAsync.
                window.Closed += (o, e) => System.Windows.Threading.Dispatcher.ExitAllFrames();

                // Merging the skin dictionary gives the Graph the implicit styles that this
                // warm-up is meant to load.
                var skinDictionary = new ResourceDictionary { Source = _skinPath };
                window.Resources.MergedDictionaries.Add(skinDictionary);

                return window;
            }

            private Graph CreateGraphWithRenderable(Window window)
            {
                var graph = new Graph();
                // Requesting both default axes makes the graph create them before the first
                // layout.
                _ = graph.GetDefaultAxis(System.Windows.Controls.Orientation.Horizontal);
                _ = graph.GetDefaultAxis(System.Windows.Controls.Orientation.Vertical);

                var renderable = new Renderable();
                // After the content is cleared, the window closes at ApplicationIdle priority,
                // which leads to ExitAllFrames through the Closed handler.
                graph.Unloaded += (o, e) => System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(window.Close));
                // Each of the three events sets its own flag; content is cleared only once all
                // three have fired.
                graph.Loaded += (o, e) => UnloadGraph(window, ref _loaded);
                graph.SizeChanged += (o, e) => UnloadGraph(window, ref _sizeChanged);
                renderable.Rendered += (o, e) => UnloadGraph(window, ref _rendered);
                graph.Children.Add(renderable);

                return graph;
            }

            /// <summary>
            /// fieldToSet refers to one of the three flags below. Setting the content to null
            /// triggers the graph's Unloaded event and starts the shutdown chain.
            /// </summary>
            private void UnloadGraph(Window w, ref bool fieldToSet)
            {
                fieldToSet = true;
                if (_loaded && _rendered && _sizeChanged)
                {
                    w.Content = null; // Don't need to wait for unload to complete.
                }
            }

            /// <summary>
            /// These three flags record whether a size change, a render and a load have happened.
            /// They are written only from handlers on the warm-up thread.
            /// </summary>
            private bool _sizeChanged;
            private bool _rendered;
            private bool _loaded;

            private sealed class Renderable : NationalInstruments.Controls.Rendering.IRenderable
            {
                public NationalInstruments.Controls.Rendering.SupportedRenderModes SupportedRenderModes => NationalInstruments.Controls.Rendering.SupportedRenderModes.Direct;

                // Required to be an IRenderable. Will never be invalidated.
                event EventHandler<NationalInstruments.Controls.Rendering.RenderInvalidatedEventArgs>? NationalInstruments.Controls.Rendering.IRenderable.Invalidated
                {
                    add { }
                    remove { }
                }

                // We just want to take note when the first render happens.
                public event EventHandler? Rendered;
                /// <summary>
                /// Clearing the handlers after the first invocation makes any later render a no-op.
                /// </summary>
                public void Render(NationalInstruments.Controls.Rendering.RenderArgs renderArgs)
                {
                    // Fire away! But it is an event invocation, so only do once.
                    Rendered?.Invoke(this, EventArgs.Empty);
                    Rendered = null;
                }
            }
        }

    }
}
