// Part of the host stand-in (stand-in for the Android device): the screen as text. It walks what
// is visible on the current page and on the popups over it, gives each element its line, and finds
// the element a person aims at by x:Name, by its visible text, or by its kind ("entry", "button"),
// with "#n" choosing the n-th match (from 0).
using System.Collections;
using System.Globalization;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Maui.GoogleMaps;
using Microsoft.Maui.Platform;
using Map = Maui.GoogleMaps.Map;
using Microsoft.Maui.Controls.Internals;
using ZXing.Net.Maui.Controls;

namespace DrareNia.Host;

public sealed class ScreenItem
{
    public Element Element { get; init; }
    public string Line { get; init; }
    public int Depth { get; init; }
    public List<string> Keys { get; } = new();
    /// <summary>The list and item a cell's element belongs to, for selecting it.</summary>
    public (ListView List, object Item)? Cell { get; init; }
    public Pin Pin { get; init; }
}

public sealed class Screen
{
    // Items of collection and carousel views, realized once per item as a platform would.
    private readonly Dictionary<(ItemsView, object), View> _realized = new();

    public List<ScreenItem> Read(Page page, IEnumerable<Popup> popups)
    {
        var items = new List<ScreenItem>();
        if (page != null) Walk(page, 0, Names(page), null, items);
        foreach (var popup in popups)
        {
            items.Add(new ScreenItem { Element = popup, Line = $"-- popup {popup.GetType().Name} --", Keys = { popup.GetType().Name } });
            Walk(popup, 1, Names(popup), null, items);
        }
        return items;
    }

    // x:Name gives the page (or popup) a field for the element; those fields name what is shown.
    private static Dictionary<Element, string> Names(object root)
    {
        var names = new Dictionary<Element, string>();
        for (var type = root.GetType(); type != null && type.Assembly == root.GetType().Assembly; type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(root) is Element e && !names.ContainsKey(e))
                    names[e] = field.Name;
        return names;
    }

    private static readonly FieldInfo ScopeNames = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic)!;

    private static string NameOf(Element e, Dictionary<Element, string> names)
    {
        if (names.TryGetValue(e, out var name)) return name;
        // Inside a template the name lives in the template's own name scope.
        for (Element p = e; p != null; p = p.Parent)
            if (NameScope.GetNameScope(p) is NameScope scope)
                foreach (DictionaryEntry entry in (IDictionary)ScopeNames.GetValue(scope)!)
                    if (entry.Value == e) return (string)entry.Key;
        return null;
    }

    private void Walk(Element e, int depth, Dictionary<Element, string> names, (ListView, object)? cell, List<ScreenItem> items)
    {
        if (e is VisualElement { IsVisible: false }) return;
        string name = NameOf(e, names);
        var item = Describe(e, name, depth, cell);
        if (item != null) items.Add(item);

        switch (e)
        {
            case ListView list:
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                // Every row is read, including those a device would only show after scrolling.
                for (int i = 0; i < cells.Count; i++)
                {
                    var row = cells[i];
                    items.Add(new ScreenItem { Element = row, Line = $"[{i}]", Depth = depth + 1, Cell = (list, row.BindingContext) });
                    if (row is ViewCell { View: not null } viewCell) Walk(viewCell.View, depth + 2, names, (list, row.BindingContext), items);
                    else if (row is TextCell textCell) items.Add(new ScreenItem { Element = row, Line = textCell.Text, Depth = depth + 2, Cell = (list, row.BindingContext), Keys = { textCell.Text } });
                }
                return;
            case ItemsView itemsView when itemsView.ItemsSource != null:
                int index = 0;
                foreach (var data in itemsView.ItemsSource)
                {
                    string marker = itemsView is CarouselView carousel && carousel.Position == index ? "> " : "";
                    items.Add(new ScreenItem { Element = itemsView, Line = $"{marker}[{index++}]", Depth = depth + 1 });
                    Walk(Realize(itemsView, data), depth + 2, names, cell, items);
                }
                return;
            case Map:
            case WebView:
                return;
        }
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            Walk(child, depth + 1, names, cell, items);
    }

    private View Realize(ItemsView itemsView, object data)
    {
        // A view stays tied to its item for the reader's life, so its state carries over between
        // reads, whereas Android lists recycle views as they scroll.
        if (_realized.TryGetValue((itemsView, data), out var view)) return view;
        var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(data, itemsView) : itemsView.ItemTemplate;
        view = template?.CreateContent() as View ?? new Label { Text = data?.ToString() };
        view.BindingContext = data;
        view.Parent = itemsView;
        return _realized[(itemsView, data)] = view;
    }

    private static ScreenItem Describe(Element e, string name, int depth, (ListView, object)? cell)
    {
        string n = name == null ? "" : " " + name;
        string state = e is VisualElement { IsEnabled: false } ? " (disabled)" : "";
        string line;
        var keys = new List<string>();
        switch (e)
        {
            case Page page:
                line = $"== {page.Title} ({page.GetType().Name}) ==";
                keys.Add(page.GetType().Name);
                break;
            case Label label:
                string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                if (string.IsNullOrEmpty(text)) return null;
                line = $"\"{text}\"";
                keys.Add(text);
                break;
            case Entry entry:
                line = $"entry{n} [{entry.Placeholder}] \"{entry.Text}\"{(entry.IsPassword ? " (password)" : "")}{state}";
                keys.Add("entry");
                if (!string.IsNullOrEmpty(entry.Placeholder)) keys.Add(entry.Placeholder);
                break;
            case Button button:
                line = $"button \"{button.Text}\"{n}{state}";
                keys.Add("button");
                if (!string.IsNullOrEmpty(button.Text)) keys.Add(button.Text);
                break;
            case ImageButton imageButton:
                line = $"imagebutton{n} {Source(imageButton.Source)}{state}";
                keys.Add("imagebutton");
                keys.Add(Source(imageButton.Source));
                break;
            case Image image:
                if (image.Source == null || Source(image.Source) == "") return null;
                line = $"image {Source(image.Source)}";
                keys.Add(Source(image.Source));
                break;
            case Picker picker:
                // Given an ItemsSource, the picker fills Items with each item's display text.
                var names = picker.Items;
                line = $"picker{n} [{string.Join(" | ", names.Select((t, i) => i == picker.SelectedIndex ? $"*{t}*" : t))}]{state}";
                keys.Add("picker");
                break;
            case CheckBox checkBox:
                line = $"checkbox{n} [{(checkBox.IsChecked ? "x" : " ")}]{state}";
                keys.Add("checkbox");
                break;
            case ListView:
                line = $"list{n}";
                keys.Add("list");
                break;
            case CarouselView carousel:
                line = $"carousel{n} position {carousel.Position}";
                keys.Add("carousel");
                break;
            case CollectionView:
                line = $"collection{n}";
                keys.Add("collection");
                break;
            case Map map:
                var camera = map.CameraPosition == null ? "none" : $"{map.CameraPosition.Position} zoom {map.CameraPosition.Zoom.ToString(CultureInfo.InvariantCulture)}";
                line = $"map{n} camera {camera}; pins: {string.Join("; ", map.Pins.Select(p => $"{p.Label} ({p.Position})"))}";
                keys.Add("map");
                break;
            case BarcodeGeneratorView barcode:
                line = $"barcode{n} {barcode.Format} \"{barcode.Value}\"";
                keys.Add("barcode");
                break;
            case WebView webView:
                line = $"webview{n} {(webView.Source as UrlWebViewSource)?.Url}";
                keys.Add("webview");
                break;
            default:
                if (name == null && !HasTap(e)) return null;
                line = $"{e.GetType().Name.ToLowerInvariant()}{n}{(HasTap(e) ? " (tappable)" : "")}";
                break;
        }
        if (name != null) keys.Insert(0, name);
        // Where a gesture has zoomed or moved the element.
        if (e is VisualElement { Scale: not 1 } scaled) line += " scale " + scaled.Scale.ToString(CultureInfo.InvariantCulture);
        if (e is VisualElement moved && (moved.TranslationX != 0 || moved.TranslationY != 0))
            line += FormattableString.Invariant($" moved {moved.TranslationX},{moved.TranslationY}");
        var item = new ScreenItem { Element = e, Line = line, Depth = depth, Cell = cell };
        item.Keys.AddRange(keys);
        return item;
    }

    public static bool HasTap(Element e) => e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    private static string Source(ImageSource source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString(),
        null => "",
        _ => source.GetType().Name
    };

    /// <summary>The pins of the maps on screen, aimed at by their label.</summary>
    public static IEnumerable<ScreenItem> Pins(IEnumerable<ScreenItem> items) =>
        items.Where(i => i.Element is Map).SelectMany(i => ((Map)i.Element).Pins.Select(p => new ScreenItem { Element = i.Element, Pin = p, Line = p.Label, Keys = { p.Label } }));

    public static string Render(IEnumerable<ScreenItem> items) =>
        string.Join(Environment.NewLine, items.Select(i => new string(' ', i.Depth * 2) + i.Line));
}
