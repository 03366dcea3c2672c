/*
 * Exercises GUI.Schema and GUI.Variant directly, without windows. It covers syntax checking of RTF
 * scheme text, the reactant and reaction lists built by setText, reading and writing values as
 * text, and the OUTPUT array that Calculate returns. Names are passed as RTF through Rtf, because
 * the lists hold RTF in Name and plain text in XMLName, and the tests compare against both.
 */
using System;
using System.Collections.Generic;
using GUI;
using kin;
using Xunit;

namespace tests
{
    /// <summary>The kinetics core through GUI.Schema and GUI.Variant, as the windows call them.</summary>
    public class SchemaTests
    {
        static string Rtf(string text)
        {
            return Tools.GetRtfFrom(text);
        }

        static List<string> Names(List<CItem> items)
        {
            return items.ConvertAll(item => item.XMLName);
        }

        [Fact]
        public void CheckSyntaxAcceptsSchemesAndNamesTheBadLine()
        {
            Assert.Equal("", Schema.CheckSyntax(Rtf("A + B → C")));
            Assert.Equal("", Schema.CheckSyntax(Rtf("2A -> B")));
            Assert.StartsWith("Строка 2", Schema.CheckSyntax("{\\rtf1 A -> B\\par C + D\\par}"));
            Assert.StartsWith("Строка 1", Schema.CheckSyntax(Rtf("A + -> B")));
            // Text of only a space is rejected, so an empty scheme does not pass.
            Assert.NotEqual("", Schema.CheckSyntax(Rtf(" ")));
        }

        [Fact]
        public void SetTextGivesNamesOrdersStatusAndKeepsValuesOfNamesThatStay()
        {
            using (Schema schema = new Schema())
            {
                Variant variant = new Variant(schema);
                schema.setText(Rtf("2A + B → C"));
                Assert.Contains("3", schema.Status);
                List<CItem> list = new List<CItem>();
                schema.GetReactantNames(ref list);
                Assert.Equal(new[] { "A", "B", "C" }, Names(list));
                Assert.Equal(Rtf("A"), list[0].Name);
                schema.GetReactionNames(ref list);
                Assert.Equal(new[] { "2A + B → C" }, Names(list));
                // The order is the sum of the left-hand coefficients, 2 + 1 = 3; a reaction that
                // is not in the scheme gives 0.
                Assert.Equal(3, schema.getRCOrder(list[0].Name));
                Assert.Equal(0, schema.getRCOrder(Rtf("X -> Y")));

                variant.setValue(Rtf("B"), Rtf("2"));
                variant.setValue(list[0].Name, Rtf("0.25"));
                schema.setText("{\\rtf1 D -> B\\par 2A + B \\u8594? C}");
                schema.GetReactantNames(ref list);
                Assert.Equal(new[] { "D", "B", "A", "C" }, Names(list));
                Assert.Equal("2", variant.getCurConc(Rtf("B"), true));
                Assert.Equal("0.25", variant.getRateQuot(Rtf("2A + B → C"), true));

                schema.setText(Rtf("A B"));
                Assert.StartsWith("Строка 1", schema.Status);
                schema.GetReactantNames(ref list);
                // A rejected scheme leaves the previous four reactants in place.
                Assert.Equal(4, list.Count);
            }
        }

        [Fact]
        public void ValuesAreReadAndWrittenAsTextAndConstraintsByName()
        {
            using (Schema schema = new Schema())
            {
                Variant variant = new Variant(schema);
                schema.setText(Rtf("A -> B"));
                Assert.Equal("0", variant.getCurConc(Rtf("A"), true));
                variant.setValue(Rtf("A"), Rtf("0,5"));
                // A comma separator is accepted on input and read back with a point; passing false
                // returns the value as RTF.
                Assert.Equal("0.5", variant.getCurConc(Rtf("A"), true));
                Assert.Equal(Rtf("0.5"), variant.getCurConc(Rtf("A"), false));
                variant.setValue(Rtf("A -> B"), "{\\rtf1 1.5e-3 }");
                Assert.Equal("0.0015", variant.getRateQuot(Rtf("A -> B"), true));
                variant.setValue("{\\rtf1 time }", "{\\rtf1 7}");
                Assert.Equal(7, variant.getTime());
                Assert.Throws<Exception>(() => variant.setValue(Rtf("A"), Rtf("abc")));
                Assert.Throws<Exception>(() => variant.setValue(Rtf("X"), Rtf("1")));
                // Both rejected values throw and leave the stored concentration of A unchanged.
                Assert.Equal("0.5", variant.getCurConc(Rtf("A"), true));

                variant.setConstraint(Rtf("B"), true);
                // Constraint indices follow reactant order, with A at 0 and B at 1.
                Assert.False(variant.isConstraint(0));
                Assert.True(variant.isConstraint(1));
                Assert.Equal("", variant.getData(Rtf("A")));
                variant.setData(Rtf("A"), "60|0 1.5,10 0.8,");
                Assert.Equal("60|0 1.5,10 0.8,", variant.getData(Rtf("A")));
            }
        }

        [Fact]
        public void CalculateIntegratesMassActionInto101Points()
        {
            using (Schema schema = new Schema())
            {
                Variant variant = new Variant(schema);
                schema.setText(Rtf("A -> B"));
                variant.setValue(Rtf("A"), Rtf("1"));
                variant.setValue(Rtf("A -> B"), Rtf("1"));
                variant.setValue(Rtf("time"), Rtf("1"));
                using (OUTPUT output = schema.Calculate(variant))
                {
                    // With time 1 there are 101 points, each holding 2 × 3 numbers. At the last
                    // point, offset 0 is time 1, offset 1 is [A] = e^-1, offset 2 is d[A]/dt =
                    // -[A] and offset 4 is [B] = 1 - e^-1. Point 50 starts at time 0.5.
                    Assert.Equal(101 * 2 * 3, output.size());
                    int last = 100 * 2 * 3;
                    Assert.Equal(1, output.op_Subscript(last), 9);
                    Assert.Equal(Math.Exp(-1), output.op_Subscript(last + 1), 6);
                    Assert.Equal(-output.op_Subscript(last + 1), output.op_Subscript(last + 2), 6);
                    Assert.Equal(0.5, output.op_Subscript(50 * 6), 9);
                    Assert.Equal(1 - Math.Exp(-1), output.op_Subscript(last + 4), 6);
                    output.clear();
                    Assert.Equal(0, output.size());
                }

                variant.setConstraint(Rtf("A"), true);
                using (OUTPUT output = schema.Calculate(variant))
                {
                    // Constraining A keeps [A] at 1, so [B] grows at rate 1 and reaches 1 at time
                    // 1.
                    Assert.Equal(1, output.op_Subscript(100 * 6 + 1), 9);
                    Assert.Equal(1, output.op_Subscript(100 * 6 + 4), 6);
                }

                variant.setValue(Rtf("time"), Rtf("0"));
                using (OUTPUT output = schema.Calculate(variant))
                    Assert.Equal(2 * 3, output.size());
            }
        }
    }
}
