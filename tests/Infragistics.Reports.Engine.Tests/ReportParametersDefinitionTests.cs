/*
 * Checks that an integer parameter declared in a definition file keeps its type, default and list
 * of valid values, and that each processing prints the value it is given. The definition is loaded
 * from a stream, and its parameters are read through a new local engine. Print then processes it
 * on fresh engines with different values, the second time after loading it again from the same
 * stream that was already read once.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Xunit;
    using ClientExporter = Infragistics.Controls.Reports.ClientExporter;
    using LocalReportSource = Infragistics.Controls.Reports.LocalReportSource;
    using RenderingEngineFactory = Infragistics.Controls.Reports.RenderingEngineFactory;

    public class ReportParametersDefinitionTests
    {
        // A definition file whose header prints its integer parameter, picked from a list.
        private const string Definition = @"<?Infragistics.Models format=""models""?>
<Report xmlns=""models:Infragistics.Reports;assembly=Infragistics.Reports"" Version=""1.0"">
    <Parameters>
        <Parameter Name=""Count"" DisplayName=""Count"" DataType=""System.Int32"" DefaultValue=""3"">
            <ValidValues>
                <ParameterValues>
                    <ParameterValidValue Value=""4"" Label=""Four"" />
                    <ParameterValidValue Value=""9"" Label=""Nine"" />
                </ParameterValues>
            </ValidValues>
        </Parameter>
    </Parameters>
    <Groups>
        <Group Name=""Detail"" IsDetail=""True"" />
    </Groups>
    <Sections>
        <ReportHeaderSection Height=""30px"">
            <Children>
                <Label Width=""300px"" Height=""30px"">
                    <Bindings>
                        <Binding Target=""Text"" Source=""=&quot;Count &quot; &amp; Parameters.Count"" />
                    </Bindings>
                </Label>
            </Children>
        </ReportHeaderSection>
    </Sections>
</Report>";

        // Processes the definition with the value given on a new local engine, as the viewer's state machine does.
        private static string Print(Report definition, string count)
        {
            var processor = new RenderingEngineFactory().CreateLocalEngine(new LocalReportSource(definition), null, null);
            // The value goes in as the string "4" or "9" under the parameter's name, as a viewer
            // would collect it.
            ClientExporter.ProcessPages(processor, new Dictionary<string, string> { { "Count", count } }, null, false);
            Instance.Page page = null;
            processor.GetPage(1, new AsyncReportProcessorAction<Instance.Page> { Result = p => page = p });
            // Single fails unless the header holds exactly one label.
            return page.Sections.SelectMany(s => s.Items).OfType<Instance.Label>().Single().Text;
        }

        [Fact]
        public void ADefinitionFilesIntegerParameterIsAskedWithItsTypeAndListAndPrintedWithTheValueGivenOnEachLoad()
        {
            // A definition given as a stream loads again for each new engine (a refresh, new values, page settings).
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(Definition));
            var definition = RenderingEngineFactory.LoadDefinition(null, stream);

            IEnumerable<Parameter> parameters = null;
            new RenderingEngineFactory().CreateLocalEngine(new LocalReportSource(definition), null, null)
                .GetParametersValues(new Dictionary<string, string>(), new AsyncReportProcessorAction<IEnumerable<Parameter>> { Result = p => parameters = p });
            var parameter = parameters.Single();
            // The type is int, while the default is reported as the string "3".
            Assert.Equal(new object[] { "Count", typeof(int), "3" }, new object[] { parameter.Name, parameter.ParameterType, parameter.DefaultValue });
            // Each valid value keeps the label from the definition, so 4 comes with Four and 9
            // with Nine.
            Assert.Equal(new[] { "4 Four", "9 Nine" }, parameter.AvailableValues.Select(v => v.Value + " " + v.Label));
            // The first print reuses the definition already loaded; the second reloads it from the
            // same MemoryStream after that stream has been read once.
            Assert.Equal(new[] { "Count 4", "Count 9" }, new[] { Print(definition, "4"), Print(RenderingEngineFactory.LoadDefinition(null, stream), "9") });
        }
    }
}
