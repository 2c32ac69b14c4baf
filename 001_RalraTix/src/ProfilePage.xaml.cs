/*
 * Builds the profile screen by adding five titled accordion sections below the accordion declared
 * in XAML and hiding the navigation bar. Each section gets its own view model from a property of
 * the page's binding context. The Assignments and Documents sections are hidden while the page is
 * in edit mode.
 */
using System;
using RalraTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalraTix.Converters;
using RalraTix.Views.ProfilePageAccordions;
using Prism.Mvvm;

namespace RalraTix
{
    public partial class ProfilePage : ContentPage
    {
        ProfilePageAccordionBaseView<ProfilePageContactInformation> _contactInformation;
        ProfilePageAccordionBaseView<ProfilePageAssignments> _assignments;
        ProfilePageAccordionBaseView<ProfilePageDocuments> _documents;
        ProfilePageAccordionBaseView<ProfilePageEducation> _education;
        ProfilePageAccordionBaseView<ProfilePageNextOfKin> _nextOfKin;

        public ProfilePage()
        {
            // This must run first so that mainStackLayout and mainAccrdion exist before sections
            // are inserted around them.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            _contactInformation = new ProfilePageAccordionBaseView<ProfilePageContactInformation>("Contact Information");
            // Binding the context by path hands this section a sub view model, which is replaced
            // whenever the page's context changes.
            _contactInformation.SetBinding(BindingContextProperty, "ContactInformationViewModel");

            // Sections start just after mainAccrdion, so if it sits at 2 they land at 3 to 7; if
            // it is missing, IndexOf gives -1 and they start at 0.
            int index = mainStackLayout.Children.IndexOf(mainAccrdion);
            index = index + 1;
            mainStackLayout.Children.Insert(index, _contactInformation);

            _assignments = new ProfilePageAccordionBaseView<ProfilePageAssignments>("Assignments");
            _assignments.SetBinding(BindingContextProperty, "AssignmentsViewModel");
            // Incrementing before each insert keeps the sections in declaration order.
            index = index + 1;
            // InverseBooleanConverter makes this visible only while IsEdit is false.
            _assignments.SetBinding(IsVisibleProperty, nameof(ProfilePageViewModel.IsEdit), converter: new InverseBooleanConverter());
            mainStackLayout.Children.Insert(index, _assignments);


            _documents = new ProfilePageAccordionBaseView<ProfilePageDocuments>("Documents");
            _documents.SetBinding(BindingContextProperty, "DocumentsViewModel");
            index = index + 1;
            _documents.SetBinding(IsVisibleProperty, nameof(ProfilePageViewModel.IsEdit), converter: new InverseBooleanConverter());
            mainStackLayout.Children.Insert(index, _documents);


            _education = new ProfilePageAccordionBaseView<ProfilePageEducation>("Education");
            _education.SetBinding(BindingContextProperty, "EducationViewModel");
            index = index + 1;
            // Without a visibility binding, Education and Next of Kin show in both modes.
            mainStackLayout.Children.Insert(index, _education);


            _nextOfKin = new ProfilePageAccordionBaseView<ProfilePageNextOfKin>("Next of Kin");
            _nextOfKin.SetBinding(BindingContextProperty, "NextOfKinViewModel");
            index = index + 1;
            mainStackLayout.Children.Insert(index, _nextOfKin);


        }
    }
}
