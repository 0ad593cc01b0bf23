/*
 * Checks how WebServiceParameter works out a parameter's direction from reflection. It covers a
 * plain, an out and a ref parameter of Sample, and a return parameter built through the overload
 * that takes the direction. It also checks the XML text of a parameter's value before and after
 * one is set.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using Dorbevio.API.Utilities.Utility.WebService;
    using Xunit;

    public class WebServiceParameterTests
    {
        /// <summary>
        /// Exists only for its signature. Its three parameters give one of each direction, and its
        /// int return feeds the return value test.
        /// </summary>
        public static int Sample(int plain, out string result, ref long counter)
        {
            result = null;
            return plain;
        }

        [Fact]
        public void DirectionsFromReflectedParameters()
        {
            // GetParameters lists parameters in declaration order, so indexes 0, 1 and 2 are
            // plain, result and counter.
            var parameters = typeof(WebServiceParameterTests).GetMethod("Sample").GetParameters();
            var plain = WebServiceParameter.CreateNew(parameters[0], 0);
            var output = WebServiceParameter.CreateNew(parameters[1], 1);
            var reference = WebServiceParameter.CreateNew(parameters[2], 2);

            Assert.Equal(WebServiceParameterDirectionType.In, plain.WebServiceParameterDirectionType);
            Assert.False(plain.IsOut || plain.IsInOut || plain.IsReturnValue);
            // An out parameter maps to Out alone, while a ref parameter below maps to InOut and is
            // not also flagged Out.
            Assert.Equal(WebServiceParameterDirectionType.Out, output.WebServiceParameterDirectionType);
            Assert.True(output.IsOut && !output.IsInOut);
            Assert.Equal(WebServiceParameterDirectionType.InOut, reference.WebServiceParameterDirectionType);
            Assert.True(reference.IsInOut && !reference.IsOut);
            // The name comes straight from the reflected parameter.
            Assert.Equal("counter", reference.ParameterName);
        }

        [Fact]
        public void ReturnValueThroughDirectionOverload()
        {
            var method = typeof(WebServiceParameterTests).GetMethod("Sample");
            // The direction is given explicitly, since a return parameter is reached through
            // ReturnParameter rather than through the parameter list.
            var returned = WebServiceParameter.CreateNew(method.ReturnParameter, WebServiceParameterDirectionType.RetVal, 3);

            Assert.True(returned.IsReturnValue);
            // The parameter type is the method's return type, int.
            Assert.Equal(typeof(int), returned.ParameterType);
        }

        [Fact]
        public void ValueXmlOfSetValueAndOfNull()
        {
            var parameter = WebServiceParameter.CreateNew("count", 0, WebServiceParameterDirectionType.In, typeof(int));
            // Before Value is set, ValueXml is the empty string rather than an XML element.
            Assert.Equal(string.Empty, parameter.ValueXml);

            parameter.Value = 42;
            // Contains is used because only the int element is pinned down, not the XML around it.
            Assert.Contains("<int>42</int>", parameter.ValueXml);
        }
    }
}
