#pragma warning disable 1591

namespace ZennoVex.Views.Tickets.TicketsList {
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ZennoVex.Views.BaseViews;
    
    
    public partial class TicketsListPage : BasePage {
        
        private sealed partial class TicketItemTemplate {
            
            internal object LoadDataTemplate() {
                Xamarin.Forms.Grid __fieldValue = new Xamarin.Forms.Grid();
                __fieldValue.ColumnSpacing = 0;
                __fieldValue.RowSpacing = 0;
                __fieldValue.ColumnDefinitions = new Xamarin.Forms.ColumnDefinitionCollection() {
                    new Xamarin.Forms.ColumnDefinition(){ Width = 5},
                    new Xamarin.Forms.ColumnDefinition(){ Width = 12},
                    new Xamarin.Forms.ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star)},
                    new Xamarin.Forms.ColumnDefinition(){ Width = 16},
                    new Xamarin.Forms.ColumnDefinition(){ Width = 11}};
                __fieldValue.RowDefinitions = new Xamarin.Forms.RowDefinitionCollection() {
                    new Xamarin.Forms.RowDefinition(){ Height = 11},
                    new Xamarin.Forms.RowDefinition(){ Height = 20},
                    new Xamarin.Forms.RowDefinition(){ Height = 16},
                    new Xamarin.Forms.RowDefinition(){ Height = 16},
                    new Xamarin.Forms.RowDefinition(){ Height = 11},
                    new Xamarin.Forms.RowDefinition(){ Height = 1}};
                {
                    Xamarin.Forms.BoxView __fieldValue1 = new Xamarin.Forms.BoxView();
                    __fieldValue1.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    __fieldValue1.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    __fieldValue1.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 5);
                    Xamarin.Forms.Xaml.BindingExtension __BindingExtension1 = new Xamarin.Forms.Xaml.BindingExtension();
                    __BindingExtension1.Path = "IsCritical";
                    global::Xamarin.Forms.BindingBase __bindingBase1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension1)).ProvideValue(null);
                    __fieldValue1.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase1);
                    global::Xamarin.Forms.Color __color1 = (global::Xamarin.Forms.Color)FindStaticResource("YellowLightColor");
                    __fieldValue1.Color = __color1;
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue1);
                }
                {
                    Xamarin.Forms.Label __fieldValue2 = new Xamarin.Forms.Label();
                    __fieldValue2.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                    __fieldValue2.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    Xamarin.Forms.Xaml.BindingExtension __BindingExtension2 = new Xamarin.Forms.Xaml.BindingExtension();
                    __BindingExtension2.Path = "AccessibilityTitleText";
                    global::Xamarin.Forms.BindingBase __bindingBase2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension2)).ProvideValue(null);
                    __fieldValue2.SetBinding(Xamarin.Forms.AutomationProperties.NameProperty, __bindingBase2);
                    __fieldValue2.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
                    string _automationId0 = ZennoVex.Resources.AutomationIds.TicketListItemNameLabelId;
                    __fieldValue2.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId0);
                    Xamarin.Forms.Xaml.BindingExtension __BindingExtension3 = new Xamarin.Forms.Xaml.BindingExtension();
                    __BindingExtension3.Path = "Name";
                    global::Xamarin.Forms.BindingBase __bindingBase3 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension3)).ProvideValue(null);
                    __fieldValue2.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase3);
                    __fieldValue2.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, Xamarin.Forms.TextAlignment.Center);
                    __fieldValue2.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.TailTruncation);
                    __fieldValue2.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.StartAndExpand);
                    global::Xamarin.Forms.Style __resource1 = (global::Xamarin.Forms.Style)FindStaticResource("DarkNormalSemiboldStyle");
                    __fieldValue2.Style = __resource1;
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue2);
                }
                {
                    Xamarin.Forms.StackLayout __fieldValue3 = new Xamarin.Forms.StackLayout();
                    __fieldValue3.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                    __fieldValue3.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
                    __fieldValue3.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                    Xamarin.Forms.Xaml.BindingExtension __BindingExtension4 = new Xamarin.Forms.Xaml.BindingExtension();
                    __BindingExtension4.Path = "AccessibilityAgentText";
                    global::Xamarin.Forms.BindingBase __bindingBase4 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension4)).ProvideValue(null);
                    __fieldValue3.SetBinding(Xamarin.Forms.AutomationProperties.NameProperty, __bindingBase4);
                    __fieldValue3.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
                    __fieldValue3.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
                    {
                        Xamarin.Forms.Label __fieldValue4 = new Xamarin.Forms.Label();
                        __fieldValue4.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId1 = ZennoVex.Resources.AutomationIds.TicketListItemByLabelId;
                        __fieldValue4.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId1);
                        string _rawTextValue0 = ZennoVex.Resources.AppStrings.ByColon;
                        __fieldValue4.SetValue(Xamarin.Forms.Label.TextProperty, _rawTextValue0);
                        global::Xamarin.Forms.Style __resource2 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        __fieldValue4.Style = __resource2;
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue3)).Children.Add(__fieldValue4);
                    }
                    {
                        Xamarin.Forms.Label userLabel = new Xamarin.Forms.Label();
                        userLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId2 = ZennoVex.Resources.AutomationIds.TicketListItemByNameLabelId;
                        userLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId2);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension5 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension5.Path = "Requester.Name";
                        global::Xamarin.Forms.BindingBase __bindingBase5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension5)).ProvideValue(null);
                        userLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase5);
                        global::Xamarin.Forms.Style __resource3 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        userLabel.Style = __resource3;
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue3)).Children.Add(userLabel);
                    }
                    {
                        Xamarin.Forms.Label __fieldValue5 = new Xamarin.Forms.Label();
                        __fieldValue5.Text = "|";
                        __fieldValue5.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        global::Xamarin.Forms.Style __resource4 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        __fieldValue5.Style = __resource4;
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue3)).Children.Add(__fieldValue5);
                    }
                    {
                        Xamarin.Forms.StackLayout __fieldValue6 = new Xamarin.Forms.StackLayout();
                        __fieldValue6.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                        __fieldValue6.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
                        __fieldValue6.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension6 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension6.Path = "IsAgentAvailable";
                        global::Xamarin.Forms.BindingBase __bindingBase6 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension6)).ProvideValue(null);
                        __fieldValue6.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase6);
                        {
                            Xamarin.Forms.Label agentLabel = new Xamarin.Forms.Label();
                            agentLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId3 = ZennoVex.Resources.AutomationIds.TicketListItemAgentLabelId;
                            agentLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId3);
                            string _rawTextValue1 = ZennoVex.Resources.AppStrings.AgentColon;
                            agentLabel.SetValue(Xamarin.Forms.Label.TextProperty, _rawTextValue1);
                            global::Xamarin.Forms.Style __resource5 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                            agentLabel.Style = __resource5;
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue6)).Children.Add(agentLabel);
                        }
                        {
                            Xamarin.Forms.Label agentNameLabel = new Xamarin.Forms.Label();
                            agentNameLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId4 = ZennoVex.Resources.AutomationIds.TicketListItemAgentNameLabelId;
                            agentNameLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId4);
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension7 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension7.Path = "Agent.Name";
                            global::Xamarin.Forms.BindingBase __bindingBase7 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension7)).ProvideValue(null);
                            agentNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase7);
                            agentNameLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.TailTruncation);
                            global::Xamarin.Forms.Style __resource6 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                            agentNameLabel.Style = __resource6;
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue6)).Children.Add(agentNameLabel);
                        }
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue3)).Children.Add(__fieldValue6);
                    }
                    {
                        Xamarin.Forms.Label unassignedLabel = new Xamarin.Forms.Label();
                        unassignedLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId5 = ZennoVex.Resources.AutomationIds.TicketListItemUnassignedLabelId;
                        unassignedLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId5);
                        string _rawTextValue2 = ZennoVex.Resources.AppStrings.Unassigned;
                        unassignedLabel.SetValue(Xamarin.Forms.Label.TextProperty, _rawTextValue2);
                        unassignedLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.TailTruncation);
                        global::Xamarin.Forms.Style __resource7 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        unassignedLabel.Style = __resource7;
                        global::Xamarin.Forms.IValueConverter __convert = (global::Xamarin.Forms.IValueConverter)FindStaticResource("InverseBooleanConverter");
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension8 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension8.Converter = __convert;
                        __BindingExtension8.Path = "IsAgentAvailable";
                        global::Xamarin.Forms.BindingBase __bindingBase8 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension8)).ProvideValue(null);
                        unassignedLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase8);
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue3)).Children.Add(unassignedLabel);
                    }
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue3);
                }
                {
                    Xamarin.Forms.StackLayout __fieldValue7 = new Xamarin.Forms.StackLayout();
                    __fieldValue7.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                    __fieldValue7.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
                    __fieldValue7.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                    Xamarin.Forms.Xaml.BindingExtension __BindingExtension9 = new Xamarin.Forms.Xaml.BindingExtension();
                    __BindingExtension9.Path = "AccessibilityDueTypeText";
                    global::Xamarin.Forms.BindingBase __bindingBase9 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension9)).ProvideValue(null);
                    __fieldValue7.SetBinding(Xamarin.Forms.AutomationProperties.NameProperty, __bindingBase9);
                    __fieldValue7.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
                    __fieldValue7.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
                    {
                        Xamarin.Forms.StackLayout stackLayout1 = new Xamarin.Forms.StackLayout();
                        stackLayout1.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
                        stackLayout1.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                        stackLayout1.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension10 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension10.Path = "IsResponsePhase";
                        global::Xamarin.Forms.BindingBase __bindingBase10 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension10)).ProvideValue(null);
                        stackLayout1.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase10);
                        {
                            ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage responseDueIcon = new ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                            responseDueIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_respond.png"));
                            responseDueIcon.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId6 = ZennoVex.Resources.AutomationIds.TicketListItemRespondIconId;
                            responseDueIcon.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId6);
                            responseDueIcon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                            DataTrigger _datatrigger0 = new DataTrigger(typeof(ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage));
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension11 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension11.Path = "IsOverdue";
                            global::Xamarin.Forms.BindingBase __bindingBase11 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension11)).ProvideValue(null);
                            _datatrigger0.Binding = __bindingBase11;
                            _datatrigger0.Value = "true";
                            Setter _setter0 = new Setter();
                            _setter0.Property = FFImageLoading.Forms.CachedImage.SourceProperty;
                            _setter0.Value = "list_icon_respond_overdue.png";
                            _setter0.Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_respond_overdue.png");
                            _datatrigger0.Setters.Add(_setter0);
                            ((System.Collections.Generic.ICollection<Xamarin.Forms.TriggerBase>)(responseDueIcon.Triggers)).Add(_datatrigger0);
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(stackLayout1)).Children.Add(responseDueIcon);
                        }
                        {
                            Xamarin.Forms.Label responseDueLabel = new Xamarin.Forms.Label();
                            responseDueLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId7 = ZennoVex.Resources.AutomationIds.TicketListItemDueLabelId;
                            responseDueLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId7);
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension12 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension12.Path = "ResponseDueDay";
                            global::Xamarin.Forms.BindingBase __bindingBase12 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension12)).ProvideValue(null);
                            responseDueLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase12);
                            global::Xamarin.Forms.Style __resource8 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                            responseDueLabel.Style = __resource8;
                            DataTrigger _datatrigger1 = new DataTrigger(typeof(Xamarin.Forms.Label));
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension13 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension13.Path = "IsOverdue";
                            global::Xamarin.Forms.BindingBase __bindingBase13 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension13)).ProvideValue(null);
                            _datatrigger1.Binding = __bindingBase13;
                            _datatrigger1.Value = "true";
                            Setter _setter1 = new Setter();
                            _setter1.Property = Xamarin.Forms.Label.TextColorProperty;
                            object __value3 = FindStaticResource("RedLightColor");
                            _setter1.Value = __value3;
                            _datatrigger1.Setters.Add(_setter1);
                            ((System.Collections.Generic.ICollection<Xamarin.Forms.TriggerBase>)(responseDueLabel.Triggers)).Add(_datatrigger1);
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(stackLayout1)).Children.Add(responseDueLabel);
                        }
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(stackLayout1);
                    }
                    {
                        Xamarin.Forms.StackLayout stackLayout2 = new Xamarin.Forms.StackLayout();
                        stackLayout2.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 2d);
                        stackLayout2.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                        stackLayout2.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        global::Xamarin.Forms.IValueConverter __convert1 = (global::Xamarin.Forms.IValueConverter)FindStaticResource("InverseBooleanConverter");
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension14 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension14.Converter = __convert1;
                        __BindingExtension14.Path = "IsResponsePhase";
                        global::Xamarin.Forms.BindingBase __bindingBase14 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension14)).ProvideValue(null);
                        stackLayout2.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase14);
                        {
                            ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage resolutionDueIcon = new ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                            resolutionDueIcon.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId8 = ZennoVex.Resources.AutomationIds.TicketListItemResolveIconId;
                            resolutionDueIcon.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId8);
                            resolutionDueIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_resolve.png"));
                            resolutionDueIcon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                            DataTrigger _datatrigger2 = new DataTrigger(typeof(ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage));
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension15 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension15.Path = "IsOverdue";
                            global::Xamarin.Forms.BindingBase __bindingBase15 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension15)).ProvideValue(null);
                            _datatrigger2.Binding = __bindingBase15;
                            _datatrigger2.Value = "true";
                            Setter _setter2 = new Setter();
                            _setter2.Property = FFImageLoading.Forms.CachedImage.SourceProperty;
                            _setter2.Value = "list_icon_resolve_overdue.png";
                            _setter2.Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_resolve_overdue.png");
                            _datatrigger2.Setters.Add(_setter2);
                            ((System.Collections.Generic.ICollection<Xamarin.Forms.TriggerBase>)(resolutionDueIcon.Triggers)).Add(_datatrigger2);
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(stackLayout2)).Children.Add(resolutionDueIcon);
                        }
                        {
                            Xamarin.Forms.Label resolutionDueLabel = new Xamarin.Forms.Label();
                            resolutionDueLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                            string _automationId9 = ZennoVex.Resources.AutomationIds.TicketListItemResolutionDueLabelId;
                            resolutionDueLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId9);
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension16 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension16.Path = "ResolutionDueDay";
                            global::Xamarin.Forms.BindingBase __bindingBase16 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension16)).ProvideValue(null);
                            resolutionDueLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase16);
                            global::Xamarin.Forms.Style __resource9 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                            resolutionDueLabel.Style = __resource9;
                            DataTrigger _datatrigger3 = new DataTrigger(typeof(Xamarin.Forms.Label));
                            Xamarin.Forms.Xaml.BindingExtension __BindingExtension17 = new Xamarin.Forms.Xaml.BindingExtension();
                            __BindingExtension17.Path = "IsOverdue";
                            global::Xamarin.Forms.BindingBase __bindingBase17 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension17)).ProvideValue(null);
                            _datatrigger3.Binding = __bindingBase17;
                            _datatrigger3.Value = "true";
                            Setter _setter3 = new Setter();
                            _setter3.Property = Xamarin.Forms.Label.TextColorProperty;
                            object __value4 = FindStaticResource("RedLightColor");
                            _setter3.Value = __value4;
                            _datatrigger3.Setters.Add(_setter3);
                            ((System.Collections.Generic.ICollection<Xamarin.Forms.TriggerBase>)(resolutionDueLabel.Triggers)).Add(_datatrigger3);
                            ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(stackLayout2)).Children.Add(resolutionDueLabel);
                        }
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(stackLayout2);
                    }
                    {
                        ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage ticketTypeIcon = new ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                        string _automationId10 = ZennoVex.Resources.AutomationIds.TicketListItemTypeIconId;
                        ticketTypeIcon.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId10);
                        ticketTypeIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_indivdual_task.png"));
                        ticketTypeIcon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                        ticketTypeIcon.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(14, 0, 0, 0));
                        ticketTypeIcon.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        DataTrigger _datatrigger4 = new DataTrigger(typeof(ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage));
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension18 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension18.Path = "IsLocationTicket";
                        global::Xamarin.Forms.BindingBase __bindingBase18 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension18)).ProvideValue(null);
                        _datatrigger4.Binding = __bindingBase18;
                        _datatrigger4.Value = "true";
                        Setter _setter4 = new Setter();
                        _setter4.Property = FFImageLoading.Forms.CachedImage.SourceProperty;
                        _setter4.Value = "list_icon_location_task.png";
                        _setter4.Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("list_icon_location_task.png");
                        _datatrigger4.Setters.Add(_setter4);
                        ((System.Collections.Generic.ICollection<Xamarin.Forms.TriggerBase>)(ticketTypeIcon.Triggers)).Add(_datatrigger4);
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(ticketTypeIcon);
                    }
                    {
                        Xamarin.Forms.Label locationNameLabel = new Xamarin.Forms.Label();
                        locationNameLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId11 = ZennoVex.Resources.AutomationIds.TicketListItemLocationNameLabelId;
                        locationNameLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId11);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension19 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension19.Path = "Location.Name";
                        global::Xamarin.Forms.BindingBase __bindingBase19 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension19)).ProvideValue(null);
                        locationNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase19);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension20 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension20.Path = "IsLocationTicket";
                        global::Xamarin.Forms.BindingBase __bindingBase20 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension20)).ProvideValue(null);
                        locationNameLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase20);
                        global::Xamarin.Forms.Style __resource10 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        locationNameLabel.Style = __resource10;
                        locationNameLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                        locationNameLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 0, 10, 0));
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(locationNameLabel);
                    }
                    {
                        Xamarin.Forms.Label personalTicketLabel = new Xamarin.Forms.Label();
                        personalTicketLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId12 = ZennoVex.Resources.AutomationIds.TicketListItemPersonalLabelId;
                        personalTicketLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId12);
                        string _rawTextValue3 = ZennoVex.Resources.AppStrings.Personal;
                        personalTicketLabel.SetValue(Xamarin.Forms.Label.TextProperty, _rawTextValue3);
                        global::Xamarin.Forms.Style __resource11 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        personalTicketLabel.Style = __resource11;
                        global::Xamarin.Forms.IValueConverter __convert2 = (global::Xamarin.Forms.IValueConverter)FindStaticResource("InverseBooleanConverter");
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension21 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension21.Converter = __convert2;
                        __BindingExtension21.Path = "IsLocationTicket";
                        global::Xamarin.Forms.BindingBase __bindingBase21 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension21)).ProvideValue(null);
                        personalTicketLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __bindingBase21);
                        personalTicketLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0, 0, 10, 0));
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(personalTicketLabel);
                    }
                    {
                        Xamarin.Forms.Label taskNumberLabel = new Xamarin.Forms.Label();
                        taskNumberLabel.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId13 = ZennoVex.Resources.AutomationIds.TicketListItemTaskNumberLabelId;
                        taskNumberLabel.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId13);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension22 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension22.Path = "TaskNumber";
                        global::Xamarin.Forms.BindingBase __bindingBase22 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension22)).ProvideValue(null);
                        taskNumberLabel.SetBinding(Xamarin.Forms.Label.TextProperty, __bindingBase22);
                        global::Xamarin.Forms.Style __resource12 = (global::Xamarin.Forms.Style)FindStaticResource("GreySmallStyle");
                        taskNumberLabel.Style = __resource12;
                        taskNumberLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue7)).Children.Add(taskNumberLabel);
                    }
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue7);
                }
                {
                    Xamarin.Forms.StackLayout __fieldValue9 = new Xamarin.Forms.StackLayout();
                    __fieldValue9.SetValue(Xamarin.Forms.Grid.ColumnProperty, 3);
                    __fieldValue9.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    __fieldValue9.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                    __fieldValue9.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
                    {
                        ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage statusIcon = new ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                        statusIcon.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
                        string _automationId14 = ZennoVex.Resources.AutomationIds.TicketListItemStatusIconId;
                        statusIcon.SetValue(Xamarin.Forms.Element.AutomationIdProperty, _automationId14);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension23 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension23.Converter = (global::Xamarin.Forms.IValueConverter)FindStaticResource("StatusStringConverter");
                        __BindingExtension23.Path = "StatusIcon";
                        global::Xamarin.Forms.BindingBase __bindingBase23 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension23)).ProvideValue(null);
                        __fieldValue9.SetBinding(Xamarin.Forms.AutomationProperties.NameProperty, __bindingBase23);
                        statusIcon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
                        Xamarin.Forms.Xaml.BindingExtension __BindingExtension24 = new Xamarin.Forms.Xaml.BindingExtension();
                        __BindingExtension24.Path = "StatusIcon";
                        global::Xamarin.Forms.BindingBase __bindingBase24 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(__BindingExtension24)).ProvideValue(null);
                        statusIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, __bindingBase24);
                        ((Xamarin.Forms.Layout<Xamarin.Forms.View>)(__fieldValue9)).Children.Add(statusIcon);
                    }
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue9);
                }
                {
                    Xamarin.Forms.StackLayout __fieldValue10 = new Xamarin.Forms.StackLayout();
                    __fieldValue10.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    __fieldValue10.SetValue(Xamarin.Forms.Grid.RowProperty, 5);
                    __fieldValue10.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 5);
                    __fieldValue10.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 1d);
                    global::Xamarin.Forms.Color __color10 = (global::Xamarin.Forms.Color)FindStaticResource("GrayVeryPaleColor");
                    __fieldValue10.BackgroundColor = __color10;
                    ((System.Collections.Generic.ICollection<Xamarin.Forms.View>)(__fieldValue.Children)).Add(__fieldValue10);
                }
                Xamarin.Forms.ViewCell __fieldValue11 = new Xamarin.Forms.ViewCell();
                Xamarin.Forms.Internals.NameScope.SetNameScope(__fieldValue11, new Xamarin.Forms.Internals.NameScope());
                __fieldValue11.View = __fieldValue;
                return __fieldValue11;
            }
            
            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        if (parent is Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                            return value;
                        }
                    }
                }
                Xamarin.Forms.Application application = Xamarin.Forms.Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out object applicationValue)) {
                    return applicationValue;
                }
                throw new Xamarin.Forms.Xaml.XamlParseException($"StaticResource not found for key {key}", new Xamarin.Forms.Xaml.XmlLineInfo());
            }
        }
    }
}
#pragma warning restore 1591
