/*
 * Fills this resource dictionary with dialog, action sheet and notification values and styles.
 * Static lookups check this dictionary first, then the application's resources, and throw when
 * neither holds the key.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class DialogsResources : ResourceDictionary
    {
        private object FindStaticResource(string key)
        {
            object value;
            if (TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        /// <summary>
        /// The font-size values must be added before the styles that read them statically.
        /// </summary>
        private void InitializeComponent()
        {
            Add("DialogsCloseWhenBackgroundIsClicked", false);

            Add("DialogsIconsSize", 22d);

            Add("CustomActionSheetPositioning", LayoutOptions.End);
            Add("CustomActionSheetFontSize", 16d);

            Add("DialogsVerticalPositioning", LayoutOptions.Center);
            Add("DialogsIsSeparatorVisible", true);
            Add("DialogsTitleFontSize", 16d);
            Add("DialogsBodyFontSize", 16d);

            Add("NotificationsVerticalPositioning", LayoutOptions.Start);
            Add("NotificationsFontSize", 14d);
            Add("NotificationsIconSize", 40d);
            Add("NotificationsPadding", new Thickness(20));


            Add("CustomActionSheetStyle", new Style(typeof(VisualElement))
            {
                Setters =
                {
                    new Setter {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource ("CustomActionSheetBackgroundColor")
                    },

                    new Setter {
                        Property = UXDivers.Grial.Effects.BackgroundGradientProperty,
                        Value = new DynamicResource ("CustomActionSheetGradient")
                    }
                }
            });


            Add("CustomActionSheetListViewStyle", new Style(typeof(ListView))
            {
                Setters =
                {
                    new Setter {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Color.Transparent
                    },

                    new Setter {
                        Property = ListView.SeparatorVisibilityProperty,
                        Value = SeparatorVisibility.None
                    },

                    new Setter {
                        Property = ListView.RowHeightProperty,
                        Value = 55
                    }
                }
            });


            Add("CustomActionSheetTitleStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = new DynamicResource ("CustomActionSheetTextColor")
                    },

                    new Setter {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = new TextAlignmentConverter().ConvertFromInvariantString("Center")
                    },

                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = FindStaticResource ("CustomActionSheetFontSize")
                    },

                    new Setter {
                        Property = Label.LineBreakModeProperty,
                        Value = LineBreakMode.TailTruncation
                    },

                    new Setter {
                        Property = Label.FontFamilyProperty,
                        Value = FindStaticResource ("AppBoldFontFamily")
                    },

                    new Setter {
                        Property = Label.FontAttributesProperty,
                        Value = new FontAttributesConverter().ConvertFromInvariantString("Bold")
                    }
                }
            });

            Add("CustomActionSheetLabelStyle", new Style(typeof(Label))
            {
                BasedOn = (Style)FindStaticResource ("LabelBoldStyle"),

                Setters =
                {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = new DynamicResource ("CustomActionSheetTextColor")
                    },

                    new Setter {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = new TextAlignmentConverter().ConvertFromInvariantString("Center")
                    },

                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = FindStaticResource ("CustomActionSheetFontSize")
                    },

                    new Setter {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.FillAndExpand
                    },

                    new Setter {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = new DynamicResource ("LayoutDirectionHorizontalTextAlignment")
                    },

                    new Setter {
                        Property = View.VerticalOptionsProperty,
                        Value = LayoutOptions.CenterAndExpand
                    },

                    new Setter {
                        Property = Label.LineBreakModeProperty,
                        Value = LineBreakMode.TailTruncation
                    }
                }
            });

            Add("CustomActionSheetIconStyle", new Style(typeof(Label))
            {
                BasedOn = (Style)FindStaticResource ("FontIcon"),

                Setters =
                {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = new DynamicResource ("CustomActionSheetTextColor")
                    },

                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = FindStaticResource ("CustomActionSheetFontSize")
                    }
                }
            });

            Add("DialogPrimaryActionButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("PrimaryActionButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    },
                    new Setter {
                        Property = View.MarginProperty ,
                        Value = new DynamicResource ("DialogsButtonMargin")
                    }
                }
            });
            Add("DialogSecondaryActionButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("SecondaryActionButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });
            Add("DialogSaveButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("SaveButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });
            Add("DialogDeleteButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("DeleteButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogOutlineInverseButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("OutlineInverseButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogOutlineButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("OutlineButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogPrimaryActionOutlineButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("PrimaryActionOutlineButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogSecondaryActionOutlineButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("SecondaryActionOutlineButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogSaveOutlineButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("SaveOutlineButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });

            Add("DialogDeleteOutlineButtonStyle", new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource ("DeleteOutlineButtonStyle"),
                Setters =
                {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = new DynamicResource ("DialogsButtonHeightRequest")
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = new DynamicResource ("DialogsButtonCornerRadius")
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = new DynamicResource ("DialogsButtonWidthRequest")
                    }
                }
            });
        }
    }
}
