// Stand-in for the phone: starts the app and is its screen and finger in text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Mapsui.Forms;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalmeLia;

namespace FormsHost
{
    public static class Phone
    {
        public static readonly MainThread Main = new MainThread();

        static Page s_Shown;
        static NavigationPage s_Navigation;
        static readonly BoundingBox World = new BoundingBox(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue);

        /// <summary>Sets up the platform with its settings in paramFile and starts the app.</summary>
        public static void Start(string paramFile)
        {
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<ISharedTools>(new SharedTools(paramFile));
            Main.Send(_ => new App(), null);
        }

        static Page Top()
        {
            var page = Application.Current.MainPage;
            if (!(page is NavigationPage navigation))
                return page;
            if (navigation != s_Navigation)
            {
                // A page is popped a moment later, once its transition has played, as on a phone:
                // never before the main thread's current work is done.
                s_Navigation = navigation;
                ((INavigationPageController)navigation).PopRequested += (sender, e) =>
                {
                    var played = new TaskCompletionSource<bool>();
                    Main.Post(_ => played.SetResult(true), null);
                    e.Task = played.Task;
                };
            }
            return navigation.CurrentPage;
        }

        /// <summary>The top page as text when it changed since it was last shown, else null.</summary>
        public static string Changed()
        {
            string screen = null;
            Main.Send(_ => screen = Top() == s_Shown ? null : Screen(), null);
            return screen;
        }

        /// <summary>
        /// Carries out one command and gives the screen once the work that the command handed
        /// to the main thread is done.
        /// </summary>
        public static string Do(string command)
        {
            string screen = "";
            Main.Send(_ =>
            {
                try
                {
                    Execute(command.Trim().Split(' ', 3));
                }
                catch (Exception e)
                {
                    screen = "error: " + e.Message + "\n";
                }
            }, null);
            Main.Send(_ => screen += Screen(), null);
            return screen;
        }

        static void Execute(string[] words)
        {
            switch (words[0])
            {
                case "type":
                    Find(words[1]).OfType<Entry>().First().Text = words.Length > 2 ? words[2] : "";
                    break;
                case "pick":
                    var element = Find(words[1]).First(e => e is Picker || e is DatePicker);
                    if (element is DatePicker date)
                        date.Date = DateTime.Parse(words[2], CultureInfo.InvariantCulture);
                    else
                        ((Picker)element).SelectedItem = words[2];
                    break;
                case "tap":
                    Tap(string.Join(" ", words.Skip(1)));
                    break;
                case "tapmap":
                    double lat = double.Parse(words[1], CultureInfo.InvariantCulture), lng = double.Parse(words[2], CultureInfo.InvariantCulture);
                    // Unlike a touch on a device, this tap gives the map only a world position: no
                    // screen position is set and no feature under the tap is looked up.
                    Walk(Top()).OfType<MapView>().First().Map.OnInfo(new MapInfoEventArgs
                    {
                        NumTaps = 1,
                        MapInfo = new MapInfo { WorldPosition = SphericalMercator.FromLonLat(lng, lat) }
                    });
                    break;
                case "back":
                    // On a device the back button would first ask the page's OnBackButtonPressed,
                    // which can cancel the pop; here the page is popped directly.
                    Top().Navigation.PopAsync();
                    break;
                case "show":
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>Taps the Nth match of WHAT#N: a toolbar item is activated, else the nearest view with a tap recognizer.</summary>
        static void Tap(string what)
        {
            int n = 1, hash = what.LastIndexOf('#');
            if (hash > 0 && int.TryParse(what.Substring(hash + 1), out n))
                what = what.Substring(0, hash);
            else
                n = 1;
            Element element = Find(what).ElementAt(n - 1);
            if (element is ToolbarItem item)
            {
                ((IMenuItemController)item).Activate();
                return;
            }
            // A Button found here is not pressed as it would be on a device: its Clicked does not
            // fire, and the search goes on up through its parents for a tap recognizer.
            for (; element != null; element = element.Parent)
            {
                var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)element);
                    return;
                }
            }
            throw new ArgumentException("nothing to tap at " + what);
        }

        /// <summary>The visible elements and toolbar items whose x:Name, text or image file is what.</summary>
        static IEnumerable<Element> Find(string what)
        {
            Page top = Top();
            var names = Names(top);
            var found = top.ToolbarItems.Cast<Element>().Concat(Walk(top)).Where(e =>
                (names.TryGetValue(e, out string name) && name == what) || Text(e) == what || File(e) == what).ToList();
            if (found.Count == 0)
                throw new ArgumentException("no " + what + " on the screen");
            return found;
        }

        static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            foreach (FieldInfo field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (field.GetValue(page) is Element element && !names.ContainsKey(element))
                    names[element] = field.Name;
            return names;
        }

        static IEnumerable<Element> Walk(Element element)
        {
            foreach (Element child in element.LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                foreach (Element descendant in Walk(child))
                    yield return descendant;
            }
        }

        static string Text(Element e)
        {
            return e is Label label ? label.Text : e is ToolbarItem item ? item.Text : null;
        }

        static string File(Element e)
        {
            return ((e is Image image ? image.Source : (e as ToolbarItem)?.IconImageSource) as FileImageSource)?.File;
        }

        /// <summary>The top page as text; a page shown for the first time is told that it appears.</summary>
        static string Screen()
        {
            Page top = Top();
            if (top != s_Shown)
            {
                s_Shown?.SendDisappearing();
                s_Shown = top;
                // Appearing and Disappearing are sent only when the screen is read here, whereas a
                // device sends them as navigation shows and hides pages.
                top.SendAppearing();
            }
            var names = Names(top);
            var text = new StringBuilder();
            text.AppendLine("page " + top.GetType().Name + ": " + top.Title);
            foreach (ToolbarItem item in top.ToolbarItems)
                text.AppendLine("toolbar " + (item.Text ?? File(item)));
            foreach (Element e in Walk(top))
            {
                names.TryGetValue(e, out string name);
                switch (e)
                {
                    case Label label:
                        text.AppendLine("label " + label.Text);
                        break;
                    case Entry entry:
                        text.AppendLine("entry " + name + ": " + entry.Text);
                        break;
                    case Picker picker:
                        text.AppendLine("picker " + name + ": " + picker.SelectedItem + " of " + string.Join(", ", picker.Items));
                        break;
                    case DatePicker date:
                        text.AppendLine("date " + name + ": " + date.Date.ToString("yyyy-MM-dd"));
                        break;
                    case Image image:
                        text.AppendLine("image " + (File(image) ?? "(stream)"));
                        break;
                    case MapView map:
                        var viewport = map.Map.Viewport;
                        text.AppendLine("map " + viewport.Extent);
                        foreach (ILayer layer in map.Map.Layers)
                            text.AppendLine("layer " + map.Map.Layers.IndexOf(layer) + " " + layer.Name + (layer is TileLayer tiles ? " (" + tiles.TileSource.Name + ")" : "") +
                                ": " + layer.GetFeaturesInView(World, viewport.Resolution).Count());
                        break;
                }
            }
            return text.ToString();
        }
    }
}
