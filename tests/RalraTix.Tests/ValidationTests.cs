/*
 * Checks how ValidatableBindableBase reports validation failures, through two private subclasses
 * that annotate properties and expose its protected validation methods. Each test sets property
 * values, runs a validation, and compares the error dictionary's keys and messages with the
 * expected ones. Several tests then correct the values and validate again, expecting success, so
 * every validation run replaces the earlier error set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RalraTix.Common.Infrastructure;
using RalraTix.Common.Models;
using RalraTix.Common.Validation;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// The rules behind Validate(), which gates the login and profile save commands.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// Annotated as LogInPageViewModel annotates its Username and Password.
        /// </summary>
        private class LogInModel : ValidatableBindableBase
        {
            [EmailAddressValidation(ErrorMessage = "Please enter a valid email address")]
            public string Username { get; set; }

            /// <summary>
            /// Lengths from 6 to 20 pass, so the 7-character "secret1" is valid and the 3-character
            /// "abc" fails.
            /// </summary>
            [StringLength(20, MinimumLength = 6, ErrorMessage = "Passwords should be at least 8 characters long")]
            public string Password { get; set; }

            public bool Validate() => ValidateProperties();
            public Dictionary<string, List<string>> Errors => GetAllErrors();
        }

        /// <summary>
        /// Holds a Member the way ProfilePageViewModel does, and exposes ValidatePropertyList.
        /// </summary>
        private class ProfileModel : ValidatableBindableBase
        {
            [RecursiveValidation]
            public Member Member { get; set; }

            [Required(ErrorMessage = "The Department field is required")]
            public string SelectedDepartment { get; set; }

            public bool Validate() => ValidateProperties();
            public Dictionary<string, List<string>> Errors => GetAllErrors();

            /// <summary>
            /// Passes an empty dictionary as the middle argument, so only the property map and the
            /// rule tuples affect the result.
            /// </summary>
            public bool ValidateList(Dictionary<string, object> properties, List<Tuple<string, bool, string>> validators)
                => ValidatePropertyList(properties, new Dictionary<string, string>(), validators);
        }

        /// <summary>
        /// Fills every field the tests rely on, so each test can break exactly one field and expect
        /// exactly one error.
        /// </summary>
        private static Member ValidMember() => new Member
        {
            FirstName = "Ann",
            LastName = "Lee",
            ResidentCountry = "Malta",
            Email1 = "ann@example.com"
        };

        /// <summary>
        /// Each row has one bad value and one good one, so the error dictionary should hold a
        /// single key.
        /// </summary>
        [Theory]
        [InlineData("not-an-email", "secret1", "Username", "Please enter a valid email address")]
        [InlineData("ann@example.com", "abc", "Password", "Passwords should be at least 8 characters long")]
        public void LogIn_ReportsTheFailingField(string username, string password, string key, string message)
        {
            var model = new LogInModel { Username = username, Password = password };

            Assert.False(model.Validate());
            // Comparing the whole key set proves that the valid field adds no empty entry.
            Assert.Equal(new[] { key }, model.Errors.Keys);
            Assert.Equal(new[] { message }, model.Errors[key]);
        }

        [Fact]
        public void LogIn_ValidPairPasses_AndClearsEarlierErrors()
        {
            var model = new LogInModel { Username = "bad", Password = "x" };
            Assert.False(model.Validate());

            model.Username = "ann@example.com";
            model.Password = "secret1";

            // Errors from the failed run above must not carry over.
            Assert.True(model.Validate());
            Assert.Empty(model.Errors);
        }

        [Fact]
        public void Profile_RecursiveValidationReachesMemberRequiredFields()
        {
            var member = ValidMember();
            // Member's LastName is checked only because of [RecursiveValidation] on
            // ProfileModel.Member.
            member.LastName = null;
            var model = new ProfileModel { Member = member, SelectedDepartment = "Deck" };

            Assert.False(model.Validate());
            // The error is keyed by the inner property name "LastName", not by "Member.LastName".
            Assert.Equal(new[] { "LastName" }, model.Errors.Keys);
            Assert.Equal(new[] { "The LastName field is required." }, model.Errors["LastName"]);

            model.Member = ValidMember();
            Assert.True(model.Validate());
        }

        [Fact]
        public void PropertyList_ReportsAnnotationsUnderTheFullKey_AndFailedRules()
        {
            var member = ValidMember();
            member.FirstName = "";
            var model = new ProfileModel { Member = member };
            // Each key names a property and maps to the object that holds it. "Member.FirstName"
            // keeps its dotted key in both the error key and the message, while "LastName" is
            // valid and adds nothing.
            var properties = new Dictionary<string, object>
            {
                { "SelectedDepartment", model },
                { "Member.FirstName", member },
                { "LastName", member }
            };
            // Each tuple is a name, a pass flag and a message. Only the tuple with false is
            // reported, so "never shown" must not appear.
            var validators = new List<Tuple<string, bool, string>>
            {
                new Tuple<string, bool, string>("EndDate", false, "End Date must be greater than Start date"),
                new Tuple<string, bool, string>("StartDate", true, "never shown")
            };

            Assert.False(model.ValidateList(properties, validators));
            // The expected order puts annotation errors in map order, then the failed rule.
            Assert.Equal(new[] { "SelectedDepartment", "Member.FirstName", "EndDate" }, model.Errors.Keys);
            Assert.Equal(new[] { "The Department field is required" }, model.Errors["SelectedDepartment"]);
            Assert.Equal(new[] { "The Member.FirstName field is required." }, model.Errors["Member.FirstName"]);
            Assert.Equal(new[] { "End Date must be greater than Start date" }, model.Errors["EndDate"]);

            model.SelectedDepartment = "Deck";
            member.FirstName = "Ann";
            // Dropping the failing EndDate rule, along with correcting both values, lets the list
            // pass.
            validators.RemoveAt(0);
            Assert.True(model.ValidateList(properties, validators));
        }
    }
}
