// Stand-in for the UXDivers.Grial UI kit: {grial:Translate Key} and its culture-following binding source.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// Markup extension that gives a binding to the translation of <see cref="Key"/>. The strings
    /// come from the resx class whose instance the app puts in
    /// Application.Current.Resources["DefaultStringResources"], in the culture of the culture
    /// service; the bound text follows every later culture change.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension<Binding>
    {
        /// <summary>Application resource that holds an instance of the app's resx class.</summary>
        public const string StringResourcesKey = "DefaultStringResources";

        static readonly ConcurrentDictionary<Type, ResourceManager> ResourceManagers =
            new ConcurrentDictionary<Type, ResourceManager>();

        /// <summary>Name of the string resource.</summary>
        public string Key { get; set; }

        /// <summary>A one-way binding to the Text of a source that re-reads the translation when the culture changes. The service provider may be null.</summary>
        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(nameof(TranslationSource.Text), BindingMode.OneWay, source: new TranslationSource(Key));
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        /// <summary>The culture service the app uses; the default one when DependencyService cannot give it.</summary>
        public static ICultureService CultureService
        {
            get
            {
                try
                {
                    var service = DependencyService.Get<ICultureServiceLocator>()?.Service;
                    if (service != null)
                        return service;
                }
                catch (Exception)
                {
                    // DependencyService is unusable before Forms.Init; fall through to the default.
                }

                return DefaultCultureService.Instance;
            }
        }

        /// <summary>The translation of <paramref name="key"/> in the culture service's current culture, or the key itself when there is none.</summary>
        public static string Translate(string key)
        {
            return Translate(key, CultureService.CurrentCulture);
        }

        /// <summary>The translation of <paramref name="key"/> in <paramref name="culture"/>, or the key itself when there is none.</summary>
        public static string Translate(string key, CultureInfo culture)
        {
            if (key == null)
                return null;

            var manager = GetResourceManager();
            if (manager == null)
                return key;

            try
            {
                return manager.GetString(key, culture) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }

        static ResourceManager GetResourceManager()
        {
            var app = Application.Current;
            if (app == null || !app.Resources.TryGetValue(StringResourcesKey, out var resources) || resources == null)
                return null;

            if (resources is ResourceManager direct)
                return direct;

            return ResourceManagers.GetOrAdd(resources.GetType(), type => new ResourceManager(type.FullName, type.Assembly));
        }
    }

    /// <summary>Binding source of one translated key; raises PropertyChanged("Text") when the culture changes.</summary>
    public sealed class TranslationSource : INotifyPropertyChanged
    {
        static readonly PropertyChangedEventArgs TextChanged = new PropertyChangedEventArgs(nameof(Text));

        public TranslationSource(string key)
        {
            Key = key;
            CultureChangeRelay.Register(this);
        }

        public string Key { get; }

        /// <summary>The translation in the current culture.</summary>
        public string Text => TranslateExtension.Translate(Key);

        public event PropertyChangedEventHandler PropertyChanged;

        internal void RaiseTextChanged()
        {
            PropertyChanged?.Invoke(this, TextChanged);
        }
    }

    /// <summary>
    /// One subscription to the culture service for all translation sources, held weakly so that a
    /// source lives only as long as the binding (and so the view) that uses it.
    /// </summary>
    static class CultureChangeRelay
    {
        static readonly object Gate = new object();
        static readonly List<WeakReference<TranslationSource>> Sources = new List<WeakReference<TranslationSource>>();
        static ICultureService _subscribed;
        static int _pruneAt = 64;

        internal static void Register(TranslationSource source)
        {
            var service = TranslateExtension.CultureService;
            lock (Gate)
            {
                if (!ReferenceEquals(_subscribed, service))
                {
                    if (_subscribed != null)
                        _subscribed.CurrentCultureChanged -= OnCultureChanged;
                    _subscribed = service;
                    service.CurrentCultureChanged += OnCultureChanged;
                }

                if (Sources.Count >= _pruneAt)
                {
                    Sources.RemoveAll(w => !w.TryGetTarget(out _));
                    _pruneAt = Math.Max(64, Sources.Count * 2);
                }

                Sources.Add(new WeakReference<TranslationSource>(source));
            }
        }

        static void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            var alive = new List<TranslationSource>();
            lock (Gate)
            {
                Sources.RemoveAll(w =>
                {
                    if (!w.TryGetTarget(out var s))
                        return true;
                    alive.Add(s);
                    return false;
                });
            }

            foreach (var source in alive)
                source.RaiseTextChanged();
        }
    }
}
