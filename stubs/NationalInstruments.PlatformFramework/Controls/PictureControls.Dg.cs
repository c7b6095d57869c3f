// Stands in for the host's runtime picture controls: the picture control (a drawing the panel
// paints, shown at a zoom factor with scroll bars) and the picture display (one image of a list of
// project images, chosen by its value), with the attached properties and converters their editor
// views are bound through. Both are WPF elements: only the editor's view models make them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>The runtime picture control: shows its drawing data at a zoom factor, with scroll bars.</summary>
    public partial class PictureControl : Control
    {
        /// <summary>The drawing data.</summary>
        public string Data { get; set; }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;

        /// <summary>The zoom in percent (100 = actual size).</summary>
        public double ZoomFactor { get; set; } = 100;

        /// <summary>Whether the picture is cleared before each new drawing.</summary>
        public bool EraseFirst { get; set; }
    }

    /// <summary>The image a picture control shows, kept as an attached property so that it can be carried from one control to another.</summary>
    public static class PictureImageSourceBehavior
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.RegisterAttached("ImageSource", typeof(ImageSource), typeof(PictureImageSourceBehavior));

        public static ImageSource GetImageSource(DependencyObject element) => (ImageSource)element.GetValue(ImageSourceProperty);

        public static void SetImageSource(DependencyObject element, ImageSource value) => element.SetValue(ImageSourceProperty, value);

        /// <summary>Gives <paramref name="target"/> the image <paramref name="source"/> shows; nothing when either is missing.</summary>
        public static void UpdatePictureControlImageSource(PictureControl target, PictureControl source)
        {
            if (target != null && source != null)
            {
                SetImageSource(target, GetImageSource(source));
            }
        }
    }

    /// <summary>The scroll offsets of a control's content, as attached properties.</summary>
    public static class RuntimeAttachedBehaviors
    {
        public static readonly DependencyProperty VerticalScrollOffsetProperty =
            DependencyProperty.RegisterAttached("VerticalScrollOffset", typeof(double), typeof(RuntimeAttachedBehaviors), new PropertyMetadata(0.0));

        public static readonly DependencyProperty HorizontalScrollOffsetProperty =
            DependencyProperty.RegisterAttached("HorizontalScrollOffset", typeof(double), typeof(RuntimeAttachedBehaviors), new PropertyMetadata(0.0));

        public static double GetVerticalScrollOffset(DependencyObject element) => (double)element.GetValue(VerticalScrollOffsetProperty);

        public static void SetVerticalScrollOffset(DependencyObject element, double value) => element.SetValue(VerticalScrollOffsetProperty, value);

        public static double GetHorizontalScrollOffset(DependencyObject element) => (double)element.GetValue(HorizontalScrollOffsetProperty);

        public static void SetHorizontalScrollOffset(DependencyObject element, double value) => element.SetValue(HorizontalScrollOffsetProperty, value);
    }

    /// <summary>Between the model's scroll bar visibility and WPF's.</summary>
    public static class ScrollBarVisibilityHelper
    {
        /// <summary>The WPF visibility of the same name; Collapsed, which WPF lacks, is Hidden.</summary>
        public static ScrollBarVisibility GetScrollBarVisibility(SMScrollBarVisibility visibility)
        {
            switch (visibility)
            {
                case SMScrollBarVisibility.Disabled:
                    return ScrollBarVisibility.Disabled;
                case SMScrollBarVisibility.Auto:
                    return ScrollBarVisibility.Auto;
                case SMScrollBarVisibility.Visible:
                    return ScrollBarVisibility.Visible;
                default:
                    return ScrollBarVisibility.Hidden;
            }
        }

        /// <summary>The model visibility of the same name.</summary>
        public static SMScrollBarVisibility GetSMScrollBarVisibility(ScrollBarVisibility visibility)
        {
            switch (visibility)
            {
                case ScrollBarVisibility.Disabled:
                    return SMScrollBarVisibility.Disabled;
                case ScrollBarVisibility.Auto:
                    return SMScrollBarVisibility.Auto;
                case ScrollBarVisibility.Visible:
                    return SMScrollBarVisibility.Visible;
                default:
                    return SMScrollBarVisibility.Hidden;
            }
        }
    }

    /// <summary>Between the model's stretch and WPF's.</summary>
    public static class SMStretchConverter
    {
        /// <summary>The WPF stretch of the same name; Scale, which WPF lacks, is Uniform.</summary>
        public static Stretch ToStretch(SMStretch stretch)
        {
            switch (stretch)
            {
                case SMStretch.None:
                    return Stretch.None;
                case SMStretch.Fill:
                    return Stretch.Fill;
                case SMStretch.UniformToFill:
                    return Stretch.UniformToFill;
                default:
                    return Stretch.Uniform;
            }
        }
    }

    /// <summary>The runtime picture display: an image whose source is one of its image infos, chosen by its value.</summary>
    public class PictureDisplay : Image
    {
    }

    /// <summary>One image of a picture display: its encoded runtime name and its name relative to the component.</summary>
    public class ImageInfo
    {
        public string ImageEncodedName { get; set; }

        public string ImageRelativeToComponent { get; set; }
    }

    /// <summary>The images of a picture display, in order.</summary>
    public class ImageInfoCollection : Collection<ImageInfo>
    {
    }

    /// <summary>The value (the index of the shown image) and the image infos of a picture display, as attached properties.</summary>
    public static class PictureDisplayImageManager
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(int), typeof(PictureDisplayImageManager), new PropertyMetadata(0));

        public static readonly DependencyProperty ImageInfosProperty =
            DependencyProperty.RegisterAttached("ImageInfos", typeof(ImageInfoCollection), typeof(PictureDisplayImageManager));

        public static void SetValue(DependencyObject element, int value) => element.SetValue(ValueProperty, value);

        public static void SetImageInfos(DependencyObject element, ImageInfoCollection value) => element.SetValue(ImageInfosProperty, value);
    }

    /// <summary>
    /// The source of a picture display from (display, value, path resolver, image infos): the image
    /// at the value's index, its encoded name turned into a location by the resolver. Nothing when
    /// the index is out of range, the name is empty or there is no resolver.
    /// </summary>
    public sealed class PictureDisplayImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 4 || !(values[1] is int index) ||
                !(values[2] is Func<string, Uri> resolver) || !(values[3] is IList<ImageInfo> infos) ||
                index < 0 || index >= infos.Count || string.IsNullOrEmpty(infos[index].ImageEncodedName))
            {
                return null;
            }

            var location = resolver(infos[index].ImageEncodedName);
            return location == null ? null : new BitmapImage(location);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}

namespace NationalInstruments.PanelRuntime
{
    /// <summary>The runtime panel canvas: it gives its controls the resolver from an encoded image name to its location.</summary>
    public static class PanelCanvas
    {
        /// <summary>Inherited by the controls of the panel; holds a Func&lt;string, Uri&gt;.</summary>
        public static readonly DependencyProperty RuntimePathResolverProperty =
            DependencyProperty.RegisterAttached("RuntimePathResolver", typeof(Func<string, Uri>), typeof(PanelCanvas),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
    }
}
