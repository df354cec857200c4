using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Registration;
using Pleasant.Security.Wpf;
using SelviTia.Support;
using Xunit;

namespace KeywordBuilder.Data.Tests
{
    public class MasterTests
    {
        static MasterTests()
        {
            // RegistrationHandler.Initialize can't run here (its register dialog needs WPF, which
            // Mono lacks), so the handler is put in the state its start leaves on a first run: a
            // fresh 5-day trial, no key registered. The trial cap is in force.
            var handler = (RegistrationHandler)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(RegistrationHandler));
            // A new trial name on every run means the 5 days always start afresh instead of
            // running out across runs.
            typeof(RegistrationHandler).GetProperty("Trial").SetValue(handler, new TrialTimed("KeywordBuilderTests." + Guid.NewGuid().ToString("N"), "TimeFile.txt", new TimeSpan(5, 0, 0, 0)));
            typeof(RegistrationHandler).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, handler);
            // Loads the assembly holding Database, so it is in the app domain before the modules
            // are initialized.
            typeof(Database).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>A new project as the program makes it (six empty groups), the groups filled with the words.</summary>
        private static Master NewProject(params string[][] groups)
        {
            var master = new Master();
            // Groups beyond the arrays given stay empty, as in a new project.
            for (int i = 0; i < 6; i++)
            {
                master.Groups.Add(new Group());
            }
            for (int i = 0; i < groups.Length; i++)
            {
                foreach (var word in groups[i])
                {
                    master.Groups[i].Keywords.Add(new Keyword { Value = word });
                }
            }
            return master;
        }

        private static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        [Fact]
        public void The_keyword_list_is_the_product_of_the_groups_less_exclusions_clustered_sorted_marked_and_lowercased()
        {
            var master = NewProject(new[] { "Red", "Blue" }, new[] { "Shoes", "Boots" });
            master.Groups[0].Mandatory = true;
            master.Groups[1].Mandatory = true;
            // The exclusion is matched ignoring case and extra spaces, so it removes Red Shoes.
            master.ExcludedPhrases.Add(new Phrase { Value = " red   SHOES " });
            master.IncludedPhrases.Add(new Phrase { Value = "Sale" });
            master.ClusterBy = master.Groups[1];
            master.Sort = true;
            master.MatchType = MatchType.Exact;
            master.MakeLowercase = true;

            // Clustered by group 1: the boots lines, then the shoes lines, then the included
            // phrase, each block set apart by a blank line. Exact wraps each line in brackets.
            Assert.Equal(Lines("[blue boots]", "[red boots]", Environment.NewLine, "[blue shoes]", Environment.NewLine, "[sale]"), master.FormattedResults);
            master.MatchType = MatchType.Phrase;
            master.MakeLowercase = false;
            master.ClusterBy = null;
            // Without clustering the lines are one sorted block. Phrase quotes each line and keeps
            // its case.
            Assert.Equal(Lines("\"Blue Boots\"", "\"Blue Shoes\"", "\"Red Boots\"", Environment.NewLine, "\"Sale\""), master.FormattedResults);
        }

        [Fact]
        public void Optional_groups_may_be_left_out_and_anywhere_groups_go_in_every_place()
        {
            var master = NewProject(new[] { "red" }, new[] { "shoes" }, new[] { "cheap" });
            master.Groups[1].Mandatory = true;
            master.Groups[2].Anywhere = true;
            // Group 0 is optional, group 1 mandatory, group 2 optional and allowed anywhere: 1 + 2
            // + 1 + 3 = 7 combinations.
            Assert.Equal(new[] { "shoes", "cheap, shoes", "shoes, cheap", "red, shoes", "cheap, red, shoes", "red, cheap, shoes", "red, shoes, cheap" },
                master.AvailableCombinations.Select(c => c.Name));

            master.Groups[2].Mandatory = true;
            // Making cheap mandatory drops the two combinations without it: 7 - 2 = 5.
            Assert.Equal(new[] { "cheap, shoes", "shoes, cheap", "cheap, red, shoes", "red, cheap, shoes", "red, shoes, cheap" },
                master.AvailableCombinations.Select(c => c.Name));
            // Only the combinations still selected give results.
            master.SessionalSelectedCombinations.RemoveAll(c => c.Name != "red, shoes, cheap");
            Assert.Equal(new[] { "red shoes cheap" }, master.Results.Select(r => string.Join(" ", r.Select(k => k.Value))));
        }

        [Fact]
        public void In_trial_the_list_holds_twenty_lines_counting_the_included_phrases()
        {
            var words = Enumerable.Range(0, 5).Select(i => "w" + i).ToArray();
            var master = NewProject(words, words);
            master.Groups[0].Mandatory = true;
            master.Groups[1].Mandatory = true;
            master.IncludedPhrases.Add(new Phrase { Value = "a" });
            master.IncludedPhrases.Add(new Phrase { Value = "b" });

            Assert.True(RegistrationHandler.Instance.IsTrial);
            // 5 × 5 = 25 products. In trial the list holds 20 lines, and the 2 included phrases
            // take 2 of them, leaving 18.
            Assert.Equal(25, master.Results.Count());
            Assert.Equal(18, master.LimitedResults.Count());
            // RemoveEmptyEntries drops the blank separator lines.
            Assert.Equal(18 + 2, master.FormattedResults.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void Pasted_searches_are_counted_against_the_list_by_phrase_or_exact_match()
        {
            var master = NewProject(new[] { "red" }, new[] { "shoes" });
            master.Groups[0].Mandatory = true;
            master.Groups[1].Mandatory = true;
            master.IncludedPhrases.Add(new Phrase { Value = "Sale" });
            master.ComparisonPhrases = Lines("Buy RED shoes online", "red shoes", "shoes red", "sale now", "redshoes");

            master.MatchType = MatchType.Phrase;
            master.UpdateComparisonResults();
            // Phrase needs the words in order within the search, ignoring case. "shoes red" is out
            // of order, and "redshoes" is not split into words.
            Assert.Equal(new[] { 1, 1, 0, 1, 0 }, master.ComparisonResults.Select(r => r.MatchingAds));
            master.MatchType = MatchType.Exact;
            // Only MatchType changed before this read, and the counts follow it.
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, master.ComparisonResults.Select(r => r.MatchingAds));
            Assert.Equal("buy red shoes online", master.ComparisonResults.First().Search);
            master.MatchType = MatchType.Broad;
            // Broad has no comparison, and the update throws.
            Assert.Throws<Exception>(() => master.UpdateComparisonResults());
        }

        [Fact]
        public void A_saved_project_opens_with_its_groups_phrases_settings_and_selection()
        {
            var file = Path.Combine(Path.GetTempPath(), "keywordbuilder-" + Guid.NewGuid().ToString("N") + ".db");
            using (var engine = new DatabaseEngine(c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, DatabaseSQLite.BuildConnectionString(file)).WithStructure(new KeywordBuilderDatabaseStructure())
                .WithModel(new ModelInformation(KeywordBuilderModelHelper.GetTypes(), new Type[0], KeywordBuilderModelHelper.GetConcreteTypeMap(), new RelationInfo[0]))))
            {
                engine.Initialize();
                string formatted;
                using (var repository = new DataRepository())
                {
                    var master = NewProject(new[] { "red", "blue" }, new[] { "shoes" });
                    master.Groups[1].Mandatory = true;
                    master.MatchType = MatchType.Phrase;
                    master.ExcludedPhrases.Add(new Phrase { Value = "blue shoes" });
                    master.IncludedPhrases.Add(new Phrase { Value = "sale" });
                    // Deselecting "shoes" alone leaves one combination. SaveSelectedCombinations
                    // stores it so it is there after reloading.
                    master.SessionalSelectedCombinations.RemoveAll(c => c.Name == "shoes");
                    master.SaveSelectedCombinations();
                    formatted = master.FormattedResults;
                    repository.SaveAndFlush<IMaster>(master);
                }
                using (var repository = new DataRepository())
                {
                    var master = repository.SingleOrDefault<IMaster>();
                    master.LoadSelectedCombinations();
                    Assert.Equal(MatchType.Phrase, master.MatchType);
                    Assert.Equal(new[] { "red, shoes" }, master.SelectedCombinations.Select(c => c.Name));
                    // "blue shoes" is excluded and "shoes" alone is deselected, so only "red
                    // shoes" and the included phrase remain.
                    Assert.Equal(Lines("\"red shoes\"", Environment.NewLine, "\"sale\""), formatted);
                    Assert.Equal(formatted, ((Master)master).FormattedResults);
                }
            }
        }
    }

    internal static class ListExtensions
    {
        public static void RemoveAll<T>(this IList<T> list, Func<T, bool> match)
        {
            // Matches are copied first, so removing items does not change the sequence being
            // walked.
            foreach (var item in list.Where(match).ToList())
            {
                list.Remove(item);
            }
        }
    }
}
