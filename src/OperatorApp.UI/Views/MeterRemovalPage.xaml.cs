/*
 * Builds and drives a MAUI page bound to MeterRemovalPageViewModel, where a meter removal is
 * recorded: a header with status icons and meter properties, grouped tariff readings, status
 * checkboxes, a comment, the dismount date and time, photos and a completion button.
 * InitializeLayout assembles the whole tree in code and puts it in an AbsoluteLayout whose later
 * children float above the main content: a gray overlay, a slide-up PhotoGallery, a full-title
 * banner and a tooltip. The gallery is parked below the bottom edge on navigation, raised when a
 * photo is requested and lowered when its Apply fires, and the page content is disabled while it
 * is up. Entry completion, entry focus loss and most checkbox taps are forwarded to the view
 * model's EntryValueCompleted.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Layouts;
using Operator.Infrastructure.Enums;
using OperatorApp.Core.Models;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Converters;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

public partial class MeterRemovalPage : BaseContentPage
{

    /// <summary>
    /// Typed view of BindingContext for the handlers below; the cast throws InvalidCastException if
    /// BindingContext is ever set to an object of another type.
    /// </summary>
    OperatorApp.UI.ViewModels.MeterRemovalPageViewModel Model => (MeterRemovalPageViewModel)BindingContext;

    /// <summary>
    /// Root of the page; its Height is the reference for every gallery slide offset.
    /// </summary>
    private AbsoluteLayout mainAbsLayout;
    /// <summary>
    /// The whole scrollable form; handlers switch its IsEnabled off while the gallery overlay is
    /// open so taps cannot reach the form underneath.
    /// </summary>
    private ContentView MeterPageContent;
    private Frame HeaderFrame;
    /// <summary>
    /// Kept as a field because OnAppearing reads its Y to place the tooltip just below it.
    /// </summary>
    private Image StatusImageButton;
    private StackLayout GroupedView;
    /// <summary>
    /// Dimming overlay over the top 40% of the page, shown above the form while the gallery is
    /// open.
    /// </summary>
    private Frame GrayFrame;
    /// <summary>
    /// Photo picker that occupies the bottom 60% of the page when raised and is moved off screen by
    /// translation when closed.
    /// </summary>
    private PhotoGallery GalleryFrame;
    /// <summary>
    /// Banner for the full title, faded in and out by ShowFullName.
    /// </summary>
    private Border FullTitleFrame;
    /// <summary>
    /// Green "data entered" hint, faded in and out when the status icon is tapped.
    /// </summary>
    private Border ToolTipFrame;

    public MeterRemovalPage(OperatorApp.UI.ViewModels.MeterRemovalPageViewModel viewModel)
    {
        // BindingContext is set before InitializeComponent and InitializeLayout, so every binding
        // created in code resolves against the view model from the start.
        BindingContext = viewModel;
        InitializeComponent();
        // Runs after InitializeComponent, so the XAML resource dictionary, which holds
        // TariffValueTemplate, is in place before the converters are merged in and before
        // CreateParamValueItem looks the template up.
        InitializeLayout();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The tooltip is laid out at y = 33 with no translation. This shift moves it down to 18
        // units below the status icon's top, which sits in the header row.
        ToolTipFrame.TranslationX = 0;
        ToolTipFrame.TranslationY = StatusImageButton.Y + 18;
        // Matches the header card width in absolute units, because the proportional layout width
        // is later overridden by this request.
        ToolTipFrame.WidthRequest = HeaderFrame.Width;

        // Resetting opacity to 0 makes the later FadeTo(0.5) in AddPhotoButton_Clicked start from
        // fully transparent.
        GrayFrame.Opacity = 0;
        // Re-enabled in case the page was left while the gallery overlay had disabled the form.
        MeterPageContent.IsEnabled = true;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The gallery is laid out in the bottom 60%, so its Y is about 0.6 of the height from the
        // bottom. With a height of 1000 and Y = 400, translating by 1000 − 400 = 600 puts its top
        // edge exactly at the bottom of the page, out of sight.
        var height = mainAbsLayout.Height;
        // A duration of 0 makes the move instant, so the gallery is never seen sliding down when
        // the page opens.
        await GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 0);
    }

    /// <summary>
    /// Apply handler of the gallery. It reverses AddPhotoButton_Clicked and then hands the
    /// selection to the view model.
    /// </summary>
    private async void SelectImagesApply_Clicked(object sender, EventArgs e)
    {
        var height = mainAbsLayout.Height;
        // Unlike the opening sequence, the slide-down and the overlay fade run in parallel, both
        // over 300 ms, and both finish before the overlay is hidden.
        await Task.WhenAll(GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 300), GrayFrame.FadeTo(0, 300));

        // The overlay is hidden only after its fade ends. Hiding it earlier would cut the
        // animation, and leaving it visible at opacity 0 would keep it on top of the form.
        GrayFrame.IsVisible = false;
        MeterPageContent.IsEnabled = true;
        // The view model is told to add the selected images first and only then to clear the
        // loaded media assets.
        Model.OnAddSelecetdImages();
        Model.ClearMediAssets();
    }

    private async void AddPhotoButton_Clicked(object sender, EventArgs e)
    {
        // Nothing is shown unless the files permission comes back Granted. Any other status leaves
        // the page unchanged.
        var permissionResult = await Model.CheckAndRequestFilesPermission();
        if (permissionResult == Microsoft.Maui.ApplicationModel.PermissionStatus.Granted)
        {
            var height = mainAbsLayout.Height;
            MeterPageContent.IsEnabled = false;
            GrayFrame.IsVisible = true;
            // Translating by height × 0.4 − Y returns the gallery to its laid-out place. With
            // height 1000 and Y = 400 the offset is 0, so it fills the bottom 60% under the 40%
            // gray band.
            await GalleryFrame.TranslateTo(0, height * 0.4 - GalleryFrame.Y, 300);
            // The overlay fades in only after the slide finishes, because the two awaits run one
            // after the other.
            await GrayFrame.FadeTo(0.5, 300);

            // Assets are loaded after the animations, so the gallery is already on screen while it
            // fills.
            await Model.LoadMediaAssets();
        }
    }

    /// <summary>
    /// Runs on a photo tile tap alongside the ShowPhotoCommand bound to the same gesture. The
    /// parameter is the tile's item, cast to MeterPhotoSource, and the cast throws if the item is
    /// of another type.
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        MeterPhotoSource source = (MeterPhotoSource)(((TappedEventArgs)e).Parameter);
        // Only the add-image placeholder tile opens the gallery; ordinary photo tiles are left to
        // the bound command.
        if (source.IsAddImage)
        {
            // Reuses the add-photo flow, including the permission check and the overlay
            // animations.
            AddPhotoButton_Clicked(sender, e);
        }
    }

    private void BorderedEntry_Completed(object sender, EventArgs e)
    {
        enterCompleted(sender);
    }

    /// <summary>
    /// Shared by the Completed path. It acts only for an Entry whose BindingContext is a
    /// TariffValue, so events from other controls are ignored.
    /// </summary>
    void enterCompleted(object sender)
    {
        if (sender is Entry entry)
        {
            if (entry.BindingContext is TariffValue tariff)
            {
                Model.EntryValueCompleted(tariff);
            }
        }
    }
    /// <summary>
    /// Turns a cleared entry into null text, so the bound value becomes null instead of an empty
    /// string.
    /// </summary>
    private void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is Entry entry)
        {
            // Setting Text to null raises TextChanged again with a null NewTextValue. The null
            // check stops that second event from doing anything, so there is no loop.
            if (e.NewTextValue != null && e.NewTextValue.Equals(string.Empty))
            {
                entry.Text = null;
            }
        }
    }

    /// <summary>
    /// Shows the tooltip for about 1.5 s: a 200 ms fade-in, then a delayed 200 ms fade-out, after
    /// which it is hidden so it no longer covers the form.
    /// </summary>
    private async void ImageButton_Pressed(object sender, TappedEventArgs e)
    {
        // Opacity is zeroed before the frame becomes visible, so it does not flash at full opacity
        // before the fade starts.
        ToolTipFrame.Opacity = 0;
        ToolTipFrame.IsVisible = true;
        await ToolTipFrame.FadeTo(1, 200);
        Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1.5), async () =>
        {
            await ToolTipFrame.FadeTo(0, 200);
            ToolTipFrame.IsVisible = false;
        });
    }

    /// <summary>
    /// Attached to several status checkboxes. It passes null instead of a tariff, so the view model
    /// reacts to a status change without a specific reading.
    /// </summary>
    private void IsCorrect_CheckChanged(object sender, EventArgs e)
    {
        Model.EntryValueCompleted(null);
    }

    /// <summary>
    /// Focus loss triggers the same EntryValueCompleted call as Completed, so a reading is handled
    /// even when the user leaves the field without pressing Enter.
    /// </summary>
    private void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
    {
        if (sender is Entry entry)
        {
            if (entry.BindingContext is TariffValue tariff)
            {
                Model.EntryValueCompleted(tariff);
            }
        }
    }
    /// <summary>
    /// Shows the full-title banner for about 2 s, but only when Title and FullTitle differ. If they
    /// are equal, nothing is shown.
    /// </summary>
    public async void ShowFullName()
    {
        if (Model.Title != Model.FullTitle)
        {
            FullTitleFrame.Opacity = 0;
            FullTitleFrame.IsVisible = true;
            await FullTitleFrame.FadeTo(1, 200);
            Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(2), async () =>
            {
                await FullTitleFrame.FadeTo(0, 200);
                FullTitleFrame.IsVisible = false;
            });
        }
    }

    /// <summary>
    /// Builds the page content in code; the XAML part holds the tariff row template.
    /// </summary>
    private void InitializeLayout()
    {
        // These converters go into the page's merged dictionaries. The generic FindResource only
        // reads application resources, so it does not see them; the non-generic overload checks
        // page resources first.
        Resources.MergedDictionaries.Add(new ResourceDictionary
        {
            { "MeterListConverter", new MeterListConverter() },
            { "MeterList2Converter", new MeterList2Converter() },
            { "MeterList3Converter", new MeterList3Converter() },
            { "E2C_SearchBarTextChanged", new SearchBarTextChangedEventToCommandConverter() }
        });

        // The shell title bar uses the application-level TitleViewTemplate.
        Shell.SetTitleView(this, new ContentView { ControlTemplate = FindResource<ControlTemplate>("TitleViewTemplate") });

        var headerTitleLabel = new Label
        {
            FontSize = 14,
            Style = FindResource<Style>("SubHeaderStyle"),
            Text = "Демонтируемый прибор",
            TextColor = Colors.Black
        };

        StatusImageButton = new Image
        {
            HeightRequest = 28,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            IsVisible = false,
            Source = ImageSource.FromFile("ic_status_ok.png"),
            WidthRequest = 28
        };
        // The status icon appears only when Meter.ProcessStatus matches "2". The gray button below
        // covers the "1" case, and any other value shows neither.
        StatusImageButton.Triggers.Add(CreateDataTrigger(typeof(Image), "Meter.ProcessStatus", "2",
            new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
        var statusTap = new TapGestureRecognizer();
        // Tapping the status icon shows the tooltip.
        statusTap.Tapped += ImageButton_Pressed;
        StatusImageButton.GestureRecognizers.Add(statusTap);

        var statusGrayButton = new ImageButton
        {
            HeightRequest = 28,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            IsVisible = false,
            Source = ImageSource.FromFile("status_ok_gray.png"),
            WidthRequest = 28
        };
        statusGrayButton.Triggers.Add(CreateDataTrigger(typeof(ImageButton), "Meter.ProcessStatus", "1",
            new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));

        // The two status icons use EndAndExpand, so whichever is visible is pushed to the right
        // end of the header row, after the title.
        var headerRow = new StackLayout
        {
            Padding = new Thickness(0, 2, 4, 2),
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.Center,
            Children = { headerTitleLabel, StatusImageButton, statusGrayButton }
        };

        var meterTitleLabel = new Label
        {
            FontSize = 14,
            Style = FindResource<Style>("SubHeaderStyle"),
            TextColor = Colors.Black
        };
        meterTitleLabel.SetBinding(Label.TextProperty, "MeterTitle");

        var isCorrectCheckBox = new CheckBoxCustom { HorizontalOptions = LayoutOptions.End };
        // IsDataCorrect is two-way through the custom checkbox, and the tap also notifies the view
        // model through IsCorrect_CheckChanged.
        isCorrectCheckBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.IsDataCorrect");
        isCorrectCheckBox.SetValue(CheckBoxCustom.TextProperty, "Соответствует");
        isCorrectCheckBox.tapped += IsCorrect_CheckChanged;

        var correctWarning = new InlineNotification();
        // The warning line shows only when CorrectWarning passes the NullVisibilityConverter
        // check, and it shows the same text.
        correctWarning.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("CorrectWarning", converter: FindResource<IValueConverter>("NullVisibilityConverter")));
        correctWarning.SetBinding(InlineNotification.TextProperty, "CorrectWarning");

        var meterProperties = new StackLayout
        {
            Padding = new Thickness(0, 0, 0, 6),
            HorizontalOptions = LayoutOptions.StartAndExpand,
            Spacing = 0
        };
        meterProperties.SetBinding(BindableLayout.ItemsSourceProperty, "MeterProperties");
        // Each MeterProperties item is drawn as a two-column name/value row by
        // CreatePropertyItemTemplate.
        BindableLayout.SetItemTemplate(meterProperties, CreatePropertyItemTemplate());

        HeaderFrame = new Frame
        {
            Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
            Style = FindResource<Style>("FrameStyle"),
            Content = new StackLayout
            {
                Padding = new Thickness(0),
                Children = { headerRow, meterTitleLabel, isCorrectCheckBox, correctWarning, meterProperties }
            }
        };
        // The whole header card depends on MeterTitle through NullVisibilityConverter, so the card
        // appears only after the view model provides a title.
        HeaderFrame.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("MeterTitle", converter: FindResource<IValueConverter>("NullVisibilityConverter")));

        var communicationValueLabel = new Label();
        // The value goes in column 1. The fixed "Тип связи" label stays in column 0 by default.
        Grid.SetColumn(communicationValueLabel, 1);
        communicationValueLabel.SetBinding(Label.TextProperty, "Communication.CommunicationType.Name");

        var communicationFrame = new Frame
        {
            Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
            Style = FindResource<Style>("FrameStyle"),
            Content = new Grid
            {
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(0.45, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.55, GridUnitType.Star))
                },
                Children = { new Label { Text = "Тип связи" }, communicationValueLabel }
            }
        };

        var lastReadingsLabel = new Label
        {
            Margin = new Thickness(20, 2, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
            IsVisible = false,
            Style = FindResource<Style>("HeaderStyle16"),
            Text = "Последние показания",
            TextColor = Colors.Black
        };

        GroupedView = new StackLayout
        {
            Padding = new Thickness(0),
            BackgroundColor = Colors.Transparent,
            Spacing = 10,
            Style = FindResource<Style>("StackLayoutStyleBase")
        };
        // Top-level readings list: each ParamValues item is a parameter group, and
        // CreateParamValueItem renders its name and its tariff rows.
        GroupedView.SetBinding(BindableLayout.ItemsSourceProperty, "MeterReplace.ParamValues");
        // The factory is passed as a Func, so a fresh group view is built for every item.
        BindableLayout.SetItemTemplate(GroupedView, new DataTemplate(CreateParamValueItem));

        var warningsContent = new StackLayout
        {
            Padding = new Thickness(0, 0, 0, 4),
            HorizontalOptions = LayoutOptions.Center,
            Style = FindResource<Style>("RootMiddleFrameStackLayoutStyle"),
            VerticalOptions = LayoutOptions.Center
        };
        // The extra content under the warnings list is visible only when HasOnlyWarnings is true.
        // The frame itself is controlled by HasWarnings below.
        warningsContent.SetBinding(VisualElement.IsVisibleProperty, "HasOnlyWarnings");

        var warningsList = new NotificationsList { NotificationType = NotificationType.Warning };
        warningsList.SetBinding(NotificationsList.MessagesProperty, "WarningsList");

        var warningsFrame = new Frame
        {
            Margin = new Thickness(0, 4, 0, 4),
            Padding = new Thickness(0, 0, 0, 0),
            Style = FindResource<Style>("FrameStyle"),
            Content = new StackLayout { Spacing = 0, Children = { warningsList, warningsContent } }
        };
        warningsFrame.SetBinding(VisualElement.IsVisibleProperty, "HasWarnings");

        var noPossibleEntryBox = new CheckBoxCustom { HorizontalOptions = LayoutOptions.FillAndExpand };
        noPossibleEntryBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.NoPossibleEntry");
        noPossibleEntryBox.SetValue(CheckBoxCustom.TextProperty, "Невозможно ввести показания");
        // This box and the following status boxes, apart from the seal box, call
        // IsCorrect_CheckChanged when tapped.
        noPossibleEntryBox.tapped += IsCorrect_CheckChanged;

        var meterStatusBox = new CheckBoxCustom();
        meterStatusBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.MeterStatus");
        meterStatusBox.SetValue(CheckBoxCustom.TextProperty, "ПУ неисправен");
        meterStatusBox.tapped += IsCorrect_CheckChanged;

        var sealStatusBox = new CheckBoxCustom();
        sealStatusBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.SealStatus");
        // Unlike the other status boxes, this one gets no tapped handler, so toggling it changes
        // only the bound Meter.SealStatus.
        sealStatusBox.SetValue(CheckBoxCustom.TextProperty, "Нарушение пломбы");

        var accessDeniedCustomerBox = new CheckBoxCustom();
        accessDeniedCustomerBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.AccessDeniedCustomer");
        accessDeniedCustomerBox.SetValue(CheckBoxCustom.TextProperty, "Нет доступа по вине потребителя");
        accessDeniedCustomerBox.tapped += IsCorrect_CheckChanged;

        var accessDeniedObjectiveBox = new CheckBoxCustom();
        accessDeniedObjectiveBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.AccessDeniedObjective");
        accessDeniedObjectiveBox.SetValue(CheckBoxCustom.TextProperty, "Нет доступа по независимым причинам");
        accessDeniedObjectiveBox.tapped += IsCorrect_CheckChanged;

        var statusFrame = new Frame
        {
            Padding = new Thickness(12, 13, 4, 13),
            Style = FindResource<Style>("FrameStyle"),
            Content = new StackLayout
            {
                Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
                Spacing = 8,
                Children = { noPossibleEntryBox, meterStatusBox, sealStatusBox, accessDeniedCustomerBox, accessDeniedObjectiveBox }
            }
        };

        var commentEditor = new BorderedEditor
        {
            FontSize = 14,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Placeholder = "Добавить комментарий",
            VerticalOptions = LayoutOptions.StartAndExpand
        };
        // Its own border is turned off because the surrounding frame draws a square gray border.
        commentEditor.SetValue(BorderedEditor.BorderedProperty, false);
        commentEditor.SetBinding(Editor.TextProperty, "MeterReplace.Comment");

        var commentFrame = new Frame
        {
            Padding = new Thickness(8, 1, 1, 1),
            BorderColor = Color.FromArgb("#95989A"),
            CornerRadius = 0,
            Style = FindResource<Style>("FrameStyle"),
            Content = new StackLayout { Spacing = 0, Children = { commentEditor } }
        };

        var dismountDatePicker = new DatePicker
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        // Date and time are bound to separate MeterReplace properties and are never combined here.
        dismountDatePicker.SetBinding(DatePicker.DateProperty, "MeterReplace.DismountDate");

        var dismountTimePicker = new TimePicker
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        dismountTimePicker.SetBinding(TimePicker.TimeProperty, "MeterReplace.DismountTime");

        var dateFrame = new Frame
        {
            Padding = new Thickness(8, 1, 1, 1),
            CornerRadius = 0,
            Style = FindResource<Style>("FrameStyle"),
            Content = new StackLayout
            {
                Padding = new Thickness(8, 0, 8, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 12,
                Children =
                {
                    new Label
                    {
                        FontSize = 14,
                        HorizontalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.Start,
                        Text = "Дата демонтажа:",
                        VerticalOptions = LayoutOptions.Center
                    },
                    dismountDatePicker,
                    dismountTimePicker
                }
            }
        };

        var addPhotoLayout = new StackLayout
        {
            HeightRequest = 44,
            HorizontalOptions = LayoutOptions.Center,
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Image { Opacity = 0.55, Source = ImageSource.FromFile("photo_camera_black.png") },
                new Label { FontSize = 14, Style = FindResource<Style>("HeaderStyle"), Text = "Загрузить фото" }
            }
        };
        // The add-photo prompt and the photo strip share one grid cell. AddPhotoVisible shows the
        // prompt, and its inverse shows the strip, so only one is visible at a time.
        addPhotoLayout.SetBinding(VisualElement.IsVisibleProperty, "AddPhotoVisible");
        var addPhotoTap = new TapGestureRecognizer();
        // Tapping the prompt starts the same permission-checked gallery flow as the placeholder
        // tile.
        addPhotoTap.Tapped += AddPhotoButton_Clicked;
        addPhotoLayout.GestureRecognizers.Add(addPhotoTap);

        var meterImagesLayout = new StackLayout
        {
            Padding = new Thickness(0),
            Orientation = StackOrientation.Horizontal
        };
        meterImagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "MeterImages");
        meterImagesLayout.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("AddPhotoVisible", converter: FindResource<IValueConverter>("InverseBooleanConverter")));
        BindableLayout.SetItemTemplate(meterImagesLayout, CreatePhotoItemTemplate());

        var photoFrame = new Frame
        {
            Padding = new Thickness(0),
            Style = FindResource<Style>("FrameStyle"),
            Content = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { addPhotoLayout, meterImagesLayout }
            }
        };
        // While the strip is showing (AddPhotoVisible is False), the frame background becomes
        // transparent, so the thumbnails sit without a card behind them.
        photoFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "AddPhotoVisible", "False",
            new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent }));

        var completeButton = new Button
        {
            Padding = new Thickness(0, 1, 0, 0),
            BackgroundColor = Colors.LightGray,
            CornerRadius = 23,
            FontSize = 14,
            HeightRequest = 46,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Text = "Счетчик демонтирован"
        };
        completeButton.SetBinding(Button.CommandProperty, "CompleteRemovalCommand");
        // Gray by default. When CanSave matches "true", it turns blue with white text.
        completeButton.Triggers.Add(CreateDataTrigger(typeof(Button), "CanSave", "true",
            new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#1789CE") },
            new Setter { Property = Button.TextColorProperty, Value = Colors.White }));
        // When IsAccepted matches "false", the caption changes to "Завершить работу с прибором".
        // Otherwise the default caption stays.
        completeButton.Triggers.Add(CreateDataTrigger(typeof(Button), "IsAccepted", "false",
            new Setter { Property = Button.TextProperty, Value = "Завершить работу с прибором" }));

        var buttonLayout = new StackLayout
        {
            Padding = new Thickness(0, 16, 0, 4),
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.End,
            Children = { completeButton }
        };

        MeterPageContent = new ContentView
        {
            ControlTemplate = FindResource<ControlTemplate>("TotalPageTemplate"),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = new StackLayout
            {
                Spacing = 6,
                Children =
                {
                    HeaderFrame,
                    communicationFrame,
                    lastReadingsLabel,
                    GroupedView,
                    warningsFrame,
                    statusFrame,
                    commentFrame,
                    dateFrame,
                    photoFrame,
                    buttonLayout
                }
            }
        };
        // Proportional bounds (0, 0, 1, 1) make the form fill the whole absolute layout.
        AbsoluteLayout.SetLayoutBounds(MeterPageContent, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(MeterPageContent, AbsoluteLayoutFlags.All);

        GrayFrame = new Frame
        {
            Padding = new Thickness(0, 0, 0, 0),
            BackgroundColor = Colors.Gray,
            IsVisible = false,
            Opacity = 0.5
        };
        // Proportional bounds cover the full width and the top 40% of the height, the part the
        // raised gallery leaves uncovered.
        AbsoluteLayout.SetLayoutBounds(GrayFrame, new Rect(0, 0, 1, 0.4));
        AbsoluteLayout.SetLayoutFlags(GrayFrame, AbsoluteLayoutFlags.All);

        GalleryFrame = new PhotoGallery();
        // A proportional y of 1 anchors the 60%-high gallery to the bottom edge, which is the
        // position the translation offsets are measured from.
        AbsoluteLayout.SetLayoutBounds(GalleryFrame, new Rect(0, 1, 1, 0.6));
        AbsoluteLayout.SetLayoutFlags(GalleryFrame, AbsoluteLayoutFlags.All);
        // Apply in the gallery closes the overlay and commits the selection.
        GalleryFrame.ApplyClicked += SelectImagesApply_Clicked;

        var fullTitleLabel = new Label();
        fullTitleLabel.SetBinding(Label.TextProperty, "FullTitle");

        FullTitleFrame = new Border
        {
            Margin = new Thickness(17, 0, 17, 0),
            Padding = new Thickness(4, 0, 4, 0),
            BackgroundColor = FindResource<Color>("TrackItemColor"),
            IsVisible = false,
            Style = FindResource<Style>("BorderRoundStyle"),
            Shadow = new Shadow { Brush = Brush.Black, Radius = 8, Offset = new Point(1, 1) },
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { fullTitleLabel } }
        };
        // Only the width is proportional, so this is a full-width band at an absolute y of 8 with
        // a height of 48.
        AbsoluteLayout.SetLayoutBounds(FullTitleFrame, new Rect(0, 8, 1, 48));
        AbsoluteLayout.SetLayoutFlags(FullTitleFrame, AbsoluteLayoutFlags.WidthProportional);

        ToolTipFrame = new Border
        {
            Margin = new Thickness(17, 0, 17, 0),
            Padding = new Thickness(17, 0, 0, 0),
            BackgroundColor = Color.FromArgb("#ABD67A"),
            HeightRequest = 35,
            IsVisible = false,
            Style = FindResource<Style>("BorderRoundStyle"),
            Shadow = new Shadow { Radius = 8, Offset = new Point(2, 2) },
            Content = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Children = { new Label { Style = FindResource<Style>("InfoTextStyle"), Text = "Данные были введены" } }
            }
        };
        // X and width are proportional; y = 33 and height = 35 are absolute units, and OnAppearing
        // adds a further translation.
        AbsoluteLayout.SetLayoutBounds(ToolTipFrame, new Rect(0, 33, 1, 35));
        AbsoluteLayout.SetLayoutFlags(ToolTipFrame, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

        mainAbsLayout = new AbsoluteLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Children = { MeterPageContent, GrayFrame, GalleryFrame, FullTitleFrame, ToolTipFrame }
        };

        Content = mainAbsLayout;
    }

    /// <summary>
    /// Builds a DataTrigger on the given binding path that applies every setter while the bound
    /// value matches value. It is used for the status icons, the photo frame and the complete
    /// button.
    /// </summary>
    private static DataTrigger CreateDataTrigger(Type targetType, string path, object value, params Setter[] setters)
    {
        var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
        foreach (var setter in setters)
            trigger.Setters.Add(setter);
        return trigger;
    }

    /// <summary>
    /// Looks only in application resources. A missing key gives default(T), for example a zero
    /// Thickness or a null Style, and a key holding another type throws on the cast.
    /// </summary>
    private static T FindResource<T>(string key)
    {
        return Application.Current.Resources.TryGetValue(key, out var value) ? (T)value : default;
    }

    /// <summary>
    /// Row template for MeterProperties: name on the left, value on the right, each wrapping up to
    /// 4 lines. The template function runs once per item.
    /// </summary>
    private DataTemplate CreatePropertyItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                Padding = new Thickness(0, 4, 4, 2),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(0.45, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.55, GridUnitType.Star))
                },
                ColumnSpacing = 8
            };

            var nameLabel = new Label();
            nameLabel.LineBreakMode = LineBreakMode.WordWrap;
            nameLabel.MaxLines = 4;
            nameLabel.Style = FindResource("SubHeaderStyle") as Style;
            nameLabel.SetBinding(Label.TextProperty,
                new Binding("PropertyName", converter: FindResource("FirstUpperCaseConverter") as IValueConverter));
            nameLabel.VerticalOptions = LayoutOptions.Fill;
            nameLabel.VerticalTextAlignment = TextAlignment.Start;
            grid.Children.Add(nameLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            // A dynamic resource, so the font follows later changes to RobotoRegularFontFamily.
            valueLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoRegularFontFamily");
            valueLabel.LineBreakMode = LineBreakMode.WordWrap;
            valueLabel.MaxLines = 4;
            valueLabel.Style = FindResource("SubHeaderStyle") as Style;
            valueLabel.SetBinding(Label.TextProperty, new Binding("PropertyValue"));
            valueLabel.TextTransform = TextTransform.None;
            valueLabel.VerticalOptions = LayoutOptions.Fill;
            valueLabel.VerticalTextAlignment = TextAlignment.Start;

            grid.Children.Add(valueLabel);

            return grid;
        });
    }

    /// <summary>
    /// Looks up the page's resources first and then the application's, so page-level entries win on
    /// a shared key. Returns null when neither has the key.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        return null;
    }

    /// <summary>
    /// Builds the view for one parameter group: its ParamName heading above a nested list of its
    /// Values. Called once per ParamValues item.
    /// </summary>
    private object CreateParamValueItem()
    {
        var container = new StackLayout
        {
            Padding = new Thickness(0, 0, 0, 8),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical,
            Spacing = 0
        };

        var column = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Spacing = 0
        };

        var nameLabel = new Label
        {
            Margin = new Thickness(0, 0, 0, 0),
            FontSize = 14,
            HorizontalOptions = LayoutOptions.Start,
            TextColor = Colors.Black,
            VerticalOptions = LayoutOptions.Start
        };
        nameLabel.SetDynamicResource(VisualElement.StyleProperty, "HeaderStyle16");
        nameLabel.SetBinding(Label.TextProperty, "ParamName");
        column.Children.Add(nameLabel);

        var valuesLayout = new StackLayout
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Spacing = 4,
            VerticalOptions = LayoutOptions.Start
        };
        // Values is read from the group item, the BindingContext that BindableLayout gives this
        // view.
        valuesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Values");

        // Each value gets its own tariff row, built from the page's XAML template.
        var valueTemplate = (DataTemplate)Resources["TariffValueTemplate"];
        // The indexer throws KeyNotFoundException if TariffValueTemplate is not in the page
        // resources.
        BindableLayout.SetItemTemplate(valuesLayout, valueTemplate);

        column.Children.Add(valuesLayout);
        container.Children.Add(column);
        return container;
    }

    /// <summary>
    /// Thumbnail template for MeterImages. Each tile is a 64×64 image with a delete icon, and taps
    /// on the tile and on the icon go to commands on the page's view model.
    /// </summary>
    private DataTemplate CreatePhotoItemTemplate()
    {
        return new DataTemplate(() =>
        {
            // The tile's BindingContext is the photo item, so the commands are reached by walking
            // up to the nearest ancestor whose BindingContext is a MeterRemovalPageViewModel.
            var viewModelSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MeterRemovalPageViewModel));

            var frame = new Frame
            {
                Padding = new Thickness(2),
                BackgroundColor = Color.FromArgb("#E3E3E3"),
                HasShadow = false
            };

            var showPhotoTap = new TapGestureRecognizer();
            showPhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowPhotoCommand", source: viewModelSource));
            // The path "." passes the photo item itself as the command parameter, and
            // TapGestureRecognizer_Tapped reads the same value.
            showPhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            showPhotoTap.Tapped += TapGestureRecognizer_Tapped;
            frame.GestureRecognizers.Add(showPhotoTap);

            var grid = new Grid();

            var photo = new Image
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 64,
                WidthRequest = 64
            };
            photo.SetBinding(Image.SourceProperty, new Binding("PhotoSource"));
            grid.Children.Add(photo);

            var deleteIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("close_white.png"),
                VerticalOptions = LayoutOptions.Start
            };
            // The delete icon is hidden on the add-image placeholder, so only real photos can be
            // deleted.
            deleteIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAddImage", converter: (IValueConverter)FindResource("InverseBooleanConverter")));

            var deletePhotoTap = new TapGestureRecognizer();
            deletePhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DeletePhotoCommand", source: viewModelSource));
            deletePhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            // The delete tap sits on the icon, which lies inside the tile, so the tile's own
            // show-photo gesture is separate from it.
            deleteIcon.GestureRecognizers.Add(deletePhotoTap);
            grid.Children.Add(deleteIcon);

            frame.Content = grid;
            return frame;
        });
    }
}
