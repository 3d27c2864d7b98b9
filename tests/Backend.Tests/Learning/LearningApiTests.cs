/*
 * Exercises the learning API through LearningHost, calling its methods by name with JSON request
 * strings and reading the JSON value each one returns. Templates added to host.Templates reach the
 * manager only when "updateTemplates" runs, so every test that needs templates calls it first.
 * ValueAsync fails the test on any error reply, and CallAsync is used where an error is the
 * expected result. The tests cover template data and change callbacks, a plan's life across a
 * reopened folder, merging from an older template, upgrading to a newer template version,
 * filtering by missing requirements and how screens are split into sessions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Libronix.DataTypes;
using Libronix.DigitalLibrary.GuidedLearning;
using Libronix.Utility;
using Libronix.Utility.Threading;
using Newtonsoft.Json.Linq;
using Servers;
using Torbevex.GuidedLearningApi.v1;
using Xunit;
using static Backend.Tests.Learning.LearningHost;

namespace Backend.Tests.Learning
{
	public class LearningApiTests
	{
		[Fact]
		public async Task UpdateTemplatesThenGetTemplateData()
		{
			using var host = new LearningHost();
			// One heading holding two screens, with one session division listing screen indexes 0
			// and 1.
			host.Templates.Add(Template("genesis", "2024-01-01T00:00:00Z", new[] { Heading("Beginnings", Screen("Creation"), Screen("Fall")) }, new[] { 0, 1 }));

			await host.ValueAsync("updateTemplates", "{}");
			var template = (await host.ValueAsync("getTemplateData", "{\"templateToken\":\"genesis\"}"))["templateData"];

			// One callback is expected, reporting one changed item; LearningHost records its
			// method and request.
			Assert.Equal(new[] { "overviewPlanInfosChanged {\"numberChanged\":1}" }, host.Callbacks);
			Assert.Equal("Course genesis", (string) template["title"]);
			// The entries come back flattened in document order: the heading first, then its two
			// screens.
			Assert.Equal(new[] { "Beginnings", "Creation", "Fall" }, template["entries"].Select(x => (string) x["title"]));
			// The single division [0, 1] is expected to yield two default sessions.
			Assert.Equal(2, (int) template["defaultSessionsCount"]);
		}

		[Fact]
		public async Task PlanIsCreatedListedProgressedAndDeleted()
		{
			using var host = new LearningHost();
			host.Templates.Add(Template("acts", "2024-01-01T00:00:00Z", Screens("One", "Two", "Three")));
			await host.ValueAsync("updateTemplates", "{}");

			var planId = (string) (await host.ValueAsync("createPlan", "{\"templateToken\":\"acts\",\"title\":\"My Acts\"}"))["planData"]["id"];
			await host.ValueAsync("savePlanProgress", "{\"planId\":\"" + planId + "\",\"progress\":{\"currentScreenIndex\":1,\"completedScreens\":[true,false,false],\"elapsedSeconds\":90}}");

			// A second host over the same folder starts from what the first one saved; it owns no
			// folder, so disposing it leaves the files in place.
			using (var restarted = new LearningHost(host.Folder))
			{
				var infos = (await restarted.ValueAsync("getOverviewPlanInfos", "{}"))["planInfos"];
				Assert.Equal("StartedPlan " + planId + " My Acts", string.Join("|", infos.Select(x => x["kind"] + " " + x["planId"] + " " + x["title"])));
				var progress = (await restarted.ValueAsync("getPlanData", "{\"planId\":\"" + planId + "\"}"))["planData"]["progress"];
				// The keys come back in alphabetical order rather than in the order sent, so the
				// expected text follows the API's own serialization.
				Assert.Equal("{\"completedScreens\":[true,false,false],\"currentScreenIndex\":1,\"elapsedSeconds\":90}", progress.ToString(Newtonsoft.Json.Formatting.None));
			}

			await host.ValueAsync("deletePlan", "{\"planId\":\"" + planId + "\"}");
			var after = (await host.ValueAsync("getOverviewPlanInfos", "{}"))["planInfos"];
			// With the plan gone, the template is listed again as kind Template with no plan id;
			// the missing planId adds nothing to the joined text.
			Assert.Equal("Template acts", string.Join("|", after.Select(x => x["kind"] + " " + x["templateToken"] + x["planId"])));
		}

		[Fact]
		public async Task PlansOfAnOldTemplateMergeIntoANewOne()
		{
			using var host = new LearningHost();
			host.Templates.Add(Template("old", "2024-01-01T00:00:00Z", Screens("Luke 1", "Luke 2")));
			// The new template repeats the old one's two screens one place later, after an added
			// "Intro".
			host.Templates.Add(Template("new", "2024-01-01T00:00:00Z", Screens("Intro", "Luke 1", "Luke 2", "Close")));
			await host.ValueAsync("updateTemplates", "{}");
			var oldPlanId = (string) (await host.ValueAsync("createPlan", "{\"templateToken\":\"old\"}"))["planData"]["id"];
			await host.ValueAsync("savePlanProgress", "{\"planId\":\"" + oldPlanId + "\",\"progress\":{\"currentScreenIndex\":1,\"completedScreens\":[true,false],\"elapsedSeconds\":30}}");

			var canMerge = await host.ValueAsync("canMergeTemplates", "{\"templateToken\":\"new\",\"mergeableTemplateTokens\":[\"old\"]}");
			var merged = (await host.ValueAsync("createMergedPlan", "{\"templateToken\":\"new\",\"mergeableTemplateTokens\":[\"old\"]}"))["planData"];

			Assert.True((bool) canMerge["canMerge"]);
			var progress = (await host.ValueAsync("getPlanData", "{\"planId\":\"" + merged["id"] + "\"}"))["planData"]["progress"];
			// The old progress has "Luke 1" (index 0) completed and "Luke 2" (index 1) current. In
			// the new template these sit at 1 and 2, so the expected completed flags become
			// [false, true] and the current index becomes 2, while the 30 seconds carry over.
			Assert.Equal("{\"completedScreens\":[false,true],\"currentScreenIndex\":2,\"elapsedSeconds\":30}", progress.ToString(Newtonsoft.Json.Formatting.None));
			Assert.Equal(progress.ToString(), merged["progress"].ToString());
			var infos = (await host.ValueAsync("getOverviewPlanInfos", "{}"))["planInfos"];
			// The overview lists the new template first, carrying the merged plan's id, and then
			// the old one.
			Assert.Equal("new,old", string.Join(",", infos.Select(x => (string) x["templateToken"])));
			Assert.Equal((string) merged["id"], (string) infos[0]["planId"]);
		}

		[Fact]
		public async Task PlanUpgradesToANewerTemplateKeepingProgress()
		{
			using var host = new LearningHost();
			host.Templates.Add(Template("mark", "2024-01-01T00:00:00Z", Screens("A", "B")));
			// Adds the sample templates from the templates folder beside the test binaries, among
			// them "psalms-of-ascent".
			host.Templates.AddRange(new TemplateLibrary(Path.Combine(AppContext.BaseDirectory, "templates")).GetAll());
			await host.ValueAsync("updateTemplates", "{}");
			var planId = (string) (await host.ValueAsync("createPlan", "{\"templateToken\":\"mark\"}"))["planData"]["id"];
			// A plan of a sample template that has not changed since is not upgraded.
			var samplePlan = "{\"planId\":\"" + (await host.ValueAsync("createPlan", "{\"templateToken\":\"psalms-of-ascent\"}"))["planData"]["id"] + "\"}";
			Assert.False((bool) (await host.ValueAsync("getPlanData", samplePlan))["canUpgrade"]);
			// CallAsync is used because the expected reply is an error, which ValueAsync would
			// turn into a failed assertion.
			Assert.Equal("InvalidRequest", (string) (await host.CallAsync("upgradePlan", samplePlan))["error"]["code"]);
			await host.ValueAsync("savePlanProgress", "{\"planId\":\"" + planId + "\",\"progress\":{\"currentScreenIndex\":1,\"completedScreens\":[true,false],\"elapsedSeconds\":12}}");
			// Index 0 is "mark", which was added first; the replacement has a later version and a
			// third screen.
			host.Templates[0] = Template("mark", "2025-01-01T00:00:00Z", Screens("A", "B", "C"));
			// Only "mark" is requested, so the double returns that one template.
			await host.ValueAsync("updateTemplates", "{\"tokens\":[\"mark\"]}");

			var before = await host.ValueAsync("getPlanData", "{\"planId\":\"" + planId + "\"}");
			var upgraded = (await host.ValueAsync("upgradePlan", "{\"planId\":\"" + planId + "\"}"))["planData"];

			Assert.True((bool) before["canUpgrade"]);
			Assert.Equal("2025-01-01T00:00:00Z", (string) upgraded["templateData"]["version"]);
			Assert.Equal(3, upgraded["entries"].Count(x => (string) x["kind"] == "Screen"));
			// The completed flags and the current index carry over as they were, even though the
			// template now has three screens.
			Assert.Equal("{\"completedScreens\":[true,false],\"currentScreenIndex\":1,\"elapsedSeconds\":12}", upgraded["progress"].ToString(Newtonsoft.Json.Formatting.None));
			// The old plan id no longer resolves to a plan once upgradePlan has run.
			Assert.Null((await host.ValueAsync("getPlanData", "{\"planId\":\"" + planId + "\"}"))["planData"]);
		}

		[Fact]
		public async Task TemplatesMissingALockedResourceAreLeftOutWhenAllRequirementsAreAsked()
		{
			// The checker reports every resource as unavailable, so the template's one resource
			// requirement is never met.
			using var host = new LearningHost(checker: new LockedResourcesChecker());
			var template = Template("romans", "2024-01-01T00:00:00Z", Screens("1"));
			template.Requirements = new[] { new GuidedLearningTemplateRequirementDto { Kind = GuidedLearningTemplateRequirementKind.Resource, Resource = new GuidedLearningTemplateRequirementResourceDto { Title = "Commentary", ResourceId = "LLS:COMM" } } };
			host.Templates.Add(template);
			await host.ValueAsync("updateTemplates", "{}");

			var all = (await host.ValueAsync("getOverviewPlanInfos", "{}"))["planInfos"];
			var available = (await host.ValueAsync("getOverviewPlanInfos", "{\"haveAllRequirements\":true}"))["planInfos"];

			Assert.True((bool) all.Single()["isMissingAllRequirements"]);
			// Without the filter the template is listed and flagged; asking only for templates
			// with all requirements leaves nothing.
			Assert.Empty(available);
		}

		[Fact]
		public async Task UnknownPlanIsAnsweredWithTheServiceError()
		{
			using var host = new LearningHost();

			var result = await host.CallAsync("upgradePlan", "{\"planId\":\"nosuchplan\"}");

			Assert.Equal("InvalidRequest", (string) result["error"]["code"]);
		}

		[Fact]
		public async Task ScreensThatRunPastTheTargetDoNotMerge()
		{
			// The target has fewer screens than the source, behind enough headings that the
			// sliding window still lines up its two screens with the source's first two.
			using var host = new LearningHost();
			host.Templates.Add(Template("source", "2024-01-01T00:00:00Z", Screens("A", "B", "C")));
			host.Templates.Add(Template("target", "2024-01-01T00:00:00Z", new[] { Heading("H1", Heading("H2", Heading("H3", Screen("A"), Screen("B")))) }));
			await host.ValueAsync("updateTemplates", "{}");

			var canMerge = await host.ValueAsync("canMergeTemplates", "{\"templateToken\":\"target\",\"mergeableTemplateTokens\":[\"source\"]}");

			Assert.False((bool) canMerge["canMerge"]);
		}

		[Fact]
		public async Task CreatePlanMakesOneSessionPerRequestedSession()
		{
			using var host = new LearningHost();
			host.Templates.Add(Template("john", "2024-01-01T00:00:00Z", Screens("1", "2", "3", "4")));
			await host.ValueAsync("updateTemplates", "{}");

			// Two requested sessions, each listing two screen indexes.
			var plan = (await host.ValueAsync("createPlan", "{\"templateToken\":\"john\",\"sessions\":[{\"screens\":[{\"index\":0},{\"index\":1}]},{\"screens\":[{\"index\":2},{\"index\":3}]}]}"))["planData"];

			// Each screen entry carries the index of the session its screen was listed in.
			Assert.Equal(new[] { 0, 0, 1, 1 }, plan["entries"].Where(x => (string) x["kind"] == "Screen").Select(x => (int) x["sessionIndex"]));
		}

		[Fact]
		public async Task MergedPlanTakesTheTemplatesFirstSessionDivision()
		{
			using var host = new LearningHost();
			// Two session divisions: [0, 2] and [0, 3].
			host.Templates.Add(Template("new", "2024-01-01T00:00:00Z", Screens("1", "2", "3", "4"), new[] { 0, 2 }, new[] { 0, 3 }));
			await host.ValueAsync("updateTemplates", "{}");

			// No template named "old" was added to the host.
			var plan = (await host.ValueAsync("createMergedPlan", "{\"templateToken\":\"new\",\"mergeableTemplateTokens\":[\"old\"]}"))["planData"];

			// The sessions 0, 0, 1, 1 match the first division read as session start indexes 0 and
			// 2; the second division, starting at 0 and 3, would give 0, 0, 0, 1.
			Assert.Equal(new[] { 0, 0, 1, 1 }, plan["entries"].Where(x => (string) x["kind"] == "Screen").Select(x => (int) x["sessionIndex"]));
		}

		/// <summary>
		/// Answers as CoursesAppApi's checker does over the native stand-in: every resource is locked.
		/// </summary>
		sealed class LockedResourcesChecker : IGuidedLearningTemplateRequirementChecker
		{
			/// <summary>
			/// Reports every command as not executable.
			/// </summary>
			public Task<ReadOnlyCollection<Tuple<string, bool>>> CanExecuteCommands(AsyncMethodContext context, IEnumerable<string> commandUrls) =>
				Task.FromResult(commandUrls.Select(x => Tuple.Create(x, false)).ToList().AsReadOnly());

			/// <summary>
			/// Puts every resource id in the unavailable list and none in the available one.
			/// </summary>
			public Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> GetAvailableAndUnavailableResourceIds(IEnumerable<string> resourceIds, IWorkState state) =>
				Tuple.Create(new List<string>().AsReadOnly(), resourceIds.ToList().AsReadOnly());

			public bool HasResourceForLanguageAndReferenceSuperset(LanguageName? language, DataTypeReference referenceSuperset, IWorkState state) => false;

			public void ResetCache()
			{
			}

			public GuidedLearningTemplateRequirementCheckerInfo GetInfo() => new GuidedLearningTemplateRequirementCheckerInfo("1", "1", 1);
		}
	}
}
