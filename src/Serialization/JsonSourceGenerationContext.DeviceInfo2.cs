#pragma warning disable CS9113

namespace QuareFen.BrivoVia.Serialization
{
    [System.Text.Json.Serialization.JsonSerializable(typeof(QuareFen.BrivoVia.Data.BrivoViaCachedData2), GenerationMode=System.Text.Json.Serialization.JsonSourceGenerationMode.Default)]
    public partial class JsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::QuareFen.BrivoVia.Data.DeviceInfo2> DeviceInfo2 => _DeviceInfo2 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::QuareFen.BrivoVia.Data.DeviceInfo2>)Options.GetTypeInfo(typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2));
        /// <summary>
        /// Builds the property list for DeviceInfo2 from the given options and returns it. Every
        /// entry is created against the same options, so naming policy, converters and number
        /// handling come from one place. Each call builds a new array and new property objects;
        /// nothing here is cached.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DeviceInfo2PropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length 19 must equal the number of entries filled below (indexes 0 to 18).
            // Adding a property without raising the length throws IndexOutOfRangeException.
            // Raising the length without filling the new slot leaves a null in the returned array.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[19];

            // Describes OS, a string. IsProperty and IsPublic mark it as a public property rather
            // than a field. A null Converter lets the options choose the string converter. A null
            // JsonPropertyName means the JSON name comes from PropertyName "OS", after any naming
            // policy in the options.
            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).OS,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).OS = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "OS",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("OS", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo turns the plain value set into a live JsonPropertyInfo bound to
            // these options. Slot 0 makes OS the first property the serializer visits, because the
            // array order sets the visiting order.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Form, a string, uses the same layout. The getter and setter are static lambdas, so
            // they capture nothing. They cast the untyped object to DeviceInfo2, so passing any
            // other type throws InvalidCastException.
            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Form,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Form = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Form",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Form", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 1 places Form right after OS. Moving an entry to a different index changes
            // where that property appears in written JSON, but not which values are read back.
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // AppVersion, a string. IgnoreCondition is default, so this entry adds no per-property
            // ignore rule. Whether a null value is skipped when writing depends only on the
            // options.
            var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).AppVersion,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).AppVersion = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AppVersion",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("AppVersion", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 2 holds AppVersion. Each info object is used once and then only its
            // JsonPropertyInfo is kept, so the info locals can be reordered freely as long as the
            // indexes stay distinct.
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // WindowsVersion, a string. AttributeProviderFactory is a lambda, so the reflection
            // lookup runs only if something asks for this property's attributes. It searches
            // public and non-public instance properties named "WindowsVersion" with a string
            // return type and no index parameters.
            var info3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).WindowsVersion,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).WindowsVersion = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "WindowsVersion",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("WindowsVersion", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 3 holds WindowsVersion.
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // WindowsName, a string. HasJsonInclude is false and IsExtensionData is false, so this
            // is an ordinary named member. Unknown JSON keys are not routed into it.
            var info4 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).WindowsName,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).WindowsName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "WindowsName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("WindowsName", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 4 holds WindowsName, the last of the leading string properties before the
            // integer group.
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // Timezone is typed as int, so JsonPropertyInfoValues<int> is used and the getter and
            // setter work with an int. This avoids boxing through the typed delegates.
            // NumberHandling is default here, so reading quoted numbers or writing numbers as
            // strings follows the options' setting alone.
            var info5 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Timezone,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Timezone = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Timezone",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Timezone", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 5 holds Timezone. The generic argument of the info object and the property's
            // real type must agree, or the setter lambda does not compile.
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // Dpi, an int, is described the same way as Timezone. The reflection factory passes
            // typeof(int) as returnType, so a property named Dpi with another type would not be
            // found by that lookup.
            var info6 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Dpi,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Dpi = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Dpi",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Dpi", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 6 holds Dpi.
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // ScreenWidth, an int. Its converter is left null, so the options' int converter
            // applies. A JSON value outside the int range fails during reading rather than being
            // clipped.
            var info7 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ScreenWidth,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ScreenWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ScreenWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("ScreenWidth", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 7 holds ScreenWidth, directly before ScreenHeight, so a writer visits the two
            // screen sizes one after the other.
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // ScreenHeight, an int, with the same settings as ScreenWidth.
            var info8 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ScreenHeight,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ScreenHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ScreenHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("ScreenHeight", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 8 holds ScreenHeight, the last of the four int properties in slots 5 to 8.
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Is64BitOS is a bool, so JsonPropertyInfoValues<bool> is used and the getter and
            // setter pass a bool directly. NumberHandling does not apply to this type.
            var info9 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Is64BitOS,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Is64BitOS = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Is64BitOS",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Is64BitOS", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 9 holds Is64BitOS, the only bool among the 19 entries.
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // Manufacturer, a string. It has the same public, non-virtual property settings as the
            // earlier string entries. IsVirtual false records that the property is not virtual on
            // DeclaringType.
            var info10 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Manufacturer,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Manufacturer = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Manufacturer",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Manufacturer", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 10 holds Manufacturer, which starts the trailing run of string properties that
            // continues to slot 18.
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // Model, a string. The PropertyName "Model" must match the real member name, because
            // the reflection factory looks up the property by that same text.
            var info11 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Model,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).Model = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Model",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("Model", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 11 holds Model.
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            // UserName, a string. It is handled exactly like the other string entries. Its value
            // is read and written through the DeviceInfo2 property with no extra processing here.
            var info12 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).UserName,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).UserName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UserName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("UserName", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 12 holds UserName.
            properties[12] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info12);

            // BuildNumber is declared as a string, not a number. JSON reading therefore expects a
            // JSON string for it, and an unquoted number in that position fails under the default
            // string converter.
            var info13 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).BuildNumber,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).BuildNumber = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BuildNumber",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("BuildNumber", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 13 holds BuildNumber.
            properties[13] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info13);

            // MachineName, a string, configured like the other string entries.
            var info14 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).MachineName,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).MachineName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MachineName",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("MachineName", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 14 holds MachineName.
            properties[14] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info14);

            // ClientId, a string. No ignore condition or custom name is set, so it is written
            // under the name the options derive from "ClientId".
            var info15 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ClientId,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).ClientId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ClientId",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("ClientId", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 15 holds ClientId.
            properties[15] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info15);

            // AnalyticsProperty, a string, uses the same default settings. Its setter assigns
            // whatever string, including null, the deserializer produces for it.
            var info16 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).AnalyticsProperty,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).AnalyticsProperty = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AnalyticsProperty",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("AnalyticsProperty", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 16 holds AnalyticsProperty.
            properties[16] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info16);

            // InstallationId, a string. It is configured like the other strings, with the JSON
            // name coming from PropertyName through the options' naming policy.
            var info17 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).InstallationId,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).InstallationId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InstallationId",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("InstallationId", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 17 holds InstallationId.
            properties[17] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info17);

            // InstallationSource, a string, is the last entry. The lookup name in
            // AttributeProviderFactory and the PropertyName must stay identical to the member name
            // if the property is renamed.
            var info18 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).InstallationSource,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.DeviceInfo2)obj).InstallationSource = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "InstallationSource",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2).GetProperty("InstallationSource", global::System.Reflection. BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 18 is the final index allowed by the array length of 19, so every slot is now
            // filled.
            properties[18] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info18);
            
            // Returns the fully populated array to the caller that builds DeviceInfo2's type
            // metadata. That caller owns the array, and each call of this method produces a fresh
            // one.
            return properties;
        }
    }
}
