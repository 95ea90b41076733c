using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lannolio;
using Lannolio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    public class LannolioControlsTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        static FormItem Text(string key, FormRuleIsValid rule, string error = null) =>
            new FormItem { Key = key, Name = "campo " + key, Type = FormItemType.Text, RuleIsValid = rule, ErrorMessage = error };

        [Fact]
        public void Form_swaps_sections_with_the_picker_and_checks_its_fields()
        {
            Ui.Run(async () =>
            {
                Application.SetCurrentApplication(new Appl());
                var clicks = new List<(bool valid, Dictionary<string, FormItemResult> values)>();
                var form = new FormCreator
                {
                    RootSection = {
                        new FormItem { Key = "info", Name = "info", Type = FormItemType.Label, DinamicValue = () => "calcolato" },
                        Text("name", FormRules.NotEmpty, "Obbligatorio"),
                        new FormItem { Key = "notes", Name = "notes", Type = FormItemType.TextLarge, RuleIsValid = FormRules.Optional },
                        new FormItem { Key = "day", Name = "day", Type = FormItemType.Date, RuleIsValid = FormRules.Optional, DateFormat = "yyyy-MM-dd",
                            PrecompiledValue = "2026-01-02", MinDate = new DateTime(2000, 1, 1), MaxDate = new DateTime(2100, 1, 1) },
                        new FormItem { Key = "kind", Name = "kind", Type = FormItemType.SingleChoice, RuleIsValid = FormRules.NotEmpty,
                            ValueMultiple = new Dictionary<string, string> { { "a", "Alfa" }, { "b", "Beta" } },
                            RuleActivateSection = key => key == "a" ? 0 : 1,
                            ItemsSections = { new List<FormItem> { Text("sa", FormRules.NotEmpty) },
                                              new List<FormItem> { Text("sb1", FormRules.Optional), Text("sb2", FormRules.Optional) } } },
                    },
                    Button = new FormButton { Text = "Invia", Click = (valid, values) => clicks.Add((valid, values)) }
                };
                var layout = new StackLayout();
                form.CreateForm("Titolo", layout, new ContentPage());
                await Ui.Until(() => layout.Children.Count == 3);

                var grid = (Grid)layout.Children[1];
                var entries = grid.Descendants().OfType<Entry>().ToList();
                Assert.Single(entries);
                Assert.Contains(grid.Descendants().OfType<Label>(), l => l.Text == "calcolato");
                Assert.Contains(grid.Descendants().OfType<Label>(), l => l.Text == "Campo name");
                var submit = layout.Children[2].Descendants().OfType<Button>().Single();

                Ui.Click(submit);
                Assert.False(clicks[0].valid);
                Assert.Equal(1.0, grid.Descendants().OfType<Label>().Single(l => l.Text == "Obbligatorio").Opacity);

                var picker = grid.Descendants().OfType<Picker>().Single();
                picker.SelectedIndex = 1;
                Assert.Equal(3, grid.Descendants().OfType<Entry>().Count());
                picker.SelectedIndex = 0;
                entries = grid.Descendants().OfType<Entry>().ToList();
                Assert.Equal(2, entries.Count);

                entries[0].Text = "Anna";
                entries[1].Text = "sezione a";
                grid.Descendants().OfType<Editor>().Single().Text = "note";
                Ui.Click(submit);
                Assert.True(clicks[1].valid);
                Assert.Equal(0.0, grid.Descendants().OfType<Label>().Single(l => l.Text == "Obbligatorio").Opacity);
                var values = clicks[1].values;
                Assert.Equal("Anna", values["name"].StringValue);
                Assert.Equal("note", values["notes"].StringValue);
                Assert.Equal("2026-01-02", values["day"].StringValue);
                Assert.Equal("a", values["kind"].StringValue);
                Assert.Equal("sezione a", values["sa"].StringValue);
                Assert.False(values.ContainsKey("sb1"));
            });
        }

        [Fact]
        public void FormUtils_fills_objects_from_results()
        {
            var results = new Dictionary<string, FormItemResult>
            {
                { "Name", new FormItemResult { StringValue = "Anna" } },
                { "Age", new FormItemResult { StringValue = "42" } },
            };
            var person = FormUtils.FormItemResultsToObject<Person>(results, typeof(Person).AssemblyQualifiedName);
            Assert.Equal("Anna", person.Name);
            Assert.Equal(42, person.Age);

            results["Age"].StringValue = "7";
            Assert.Same(person, FormUtils.FormItemResultsUpdateObject(results, person));
            Assert.Equal(7, person.Age);

            results["Age"].StringValue = "";
            Assert.Equal(0, FormUtils.FormItemResultsToObject<Person>(results, typeof(Person).AssemblyQualifiedName).Age);
            Assert.Equal(0, FormUtils.FormItemResultsUpdateObject(results, person).Age);
        }

        [Fact]
        public void FormRules_accept_and_refuse_values()
        {
            Assert.False(FormRules.NotEmpty(""));
            Assert.True(FormRules.NotEmpty("x"));
            Assert.True(FormRules.OptionalNumeric(null));
            Assert.True(FormRules.OptionalNumeric("3.5"));
            Assert.False(FormRules.OptionalNumeric("tre"));
            Assert.False(FormRules.NotEmptyNumeric(""));
            Assert.False(FormRules.NotEmptyNumeric("tre"));
            Assert.True(FormRules.NotEmptyNumeric("3"));
            Assert.True(FormRules.Optional(null));
        }

        [Fact]
        public void DateConverter_formats_dates_and_date_strings()
        {
            var converter = new DateConverter();
            Assert.Equal("05/03/2026", converter.Convert(new DateTime(2026, 3, 5), typeof(string), null, null));
            Assert.Equal("05/03/2026", converter.Convert("2026-03-05T10:00:00", typeof(string), null, null));
        }

        [Fact]
        public void LinkLabel_tap_opens_web_mail_and_phone_addresses_only()
        {
            Ui.Run(async () =>
            {
                Screen.OpenedUris.Clear();
                foreach (var text in new[] { "https://example.org/a", "info@example.org", "+39 333.123", "Via Roma" })
                    Ui.Tap(new LinkLabel { Text = text });
                Assert.Equal(new[] { "https://example.org/a", "mailto:info@example.org", "tel:+39333123" }, Screen.OpenedUris.Select(u => u.OriginalString));
            });
        }
    }
}
