/*
 * Supplies System.Text.Json metadata for a set of framework and data types and maps each requested
 * Type to the builder that makes its metadata. Each public typed property caches what
 * Options.GetTypeInfo returns for its type; that call reaches the
 * IJsonTypeInfoResolver.GetTypeInfo dispatcher at the end, which matches the Type exactly and
 * calls one Create_ method. Every Create_ method first looks in options.Converters for a converter
 * that claims the type, and only if none does builds the default metadata. Both paths end by
 * marking the metadata with this context as OriginatingResolver. Collection builders also attach a
 * handler that writes the value directly to a Utf8JsonWriter.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using QuareFen.BrivoVia.Data;

namespace QuareFen.BrivoVia.Serialization
{
    public partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Set once per instance from s_defaultOptions when the context is constructed; these are
        /// the options the context reports as its own defaults.
        /// </summary>
        protected override JsonSerializerOptions GeneratedSerializerOptions { get; } = s_defaultOptions;
        /// <summary>
        /// Builds metadata for Dictionary&lt;string, string&gt;; a converter in options that claims
        /// the type wins, and then the collection info below, including the write handler, is never
        /// attached.
        /// </summary>
        private JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> Create_DictionaryStringString(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, string>>(options, out JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, string>> collectionInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, string>>
                {
                    // Used when reading JSON: an empty dictionary is created first and the entries
                    // are added to it afterwards.
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, string>(),
                    SerializeHandler = DictionaryStringStringSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, string>, string, string>(options, collectionInfo);
                // A null NumberHandling on the type info means the type carries no setting of its
                // own and follows the options-level number handling.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            // Set on both paths, including the custom-converter path, so the metadata is always
            // tied to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes the dictionary as one JSON object, with each key used as the property name
        /// exactly as stored. For example, {"a" → "x", "b" → null} is written as
        /// {"a":"x","b":null}. A null dictionary is written as the JSON null literal and not as an
        /// empty object.
        /// </summary>
        private void DictionaryStringStringSerializeHandler(Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, string> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Entries come out in the dictionary's own enumeration order; nothing here sorts them.
            foreach (global::System.Collections.Generic.KeyValuePair<string, string> entry in value)
            {
                writer.WriteString(entry.Key, entry.Value);
            }
            writer.WriteEndObject();
        }
        /// <summary>
        /// After the first read the value stays in _ListAliasInfo, so later reads skip the options
        /// lookup. The first read goes through Options.GetTypeInfo and casts the result to the
        /// typed form.
        /// </summary>
        public JsonTypeInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>> ListAliasInfo
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _ListAliasInfo ??= (JsonTypeInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>));
        }

        /// <summary>
        /// Builds list metadata for List&lt;AliasInfo&gt;, unless a converter registered in options
        /// claims the whole list type.
        /// </summary>
        private JsonTypeInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>> Create_ListAliasInfo(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>>(options, out JsonTypeInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>> collectionInfo = new JsonCollectionInfoValues<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>(),
                    SerializeHandler = ListAliasInfoSerializeHandler
                };
                // Registers AliasInfo as the element type, so each element is read and written
                // through AliasInfo's own metadata.
                jsonTypeInfo = JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>, global::QuareFen.BrivoVia.Data.AliasInfo>(options, collectionInfo);
                // Leaves number handling unset here, so the list follows whatever the options
                // specify.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes a JSON array and hands each element, in index order, to
        /// AliasInfoSerializeHandler. A null list is written as null, while an empty list is
        /// written as [].
        /// </summary>
        private void ListAliasInfoSerializeHandler(Utf8JsonWriter writer, global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                AliasInfoSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }
        /// <summary>
        /// After the first read the value stays in _DateTime; the first read resolves it through
        /// the options.
        /// </summary>
        public JsonTypeInfo<global::System.DateTime> DateTime
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _DateTime ??= (JsonTypeInfo<global::System.DateTime>)Options.GetTypeInfo(typeof(global::System.DateTime));
        }

        /// <summary>
        /// Falls back to the library's built-in DateTime converter when no converter in options
        /// claims DateTime.
        /// </summary>
        private JsonTypeInfo<global::System.DateTime> Create_DateTime(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.DateTime>(options, out JsonTypeInfo<global::System.DateTime> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::System.DateTime>(options, JsonMetadataServices.DateTimeConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Holds the int metadata in _Int32 after the first read.
        /// </summary>
        public JsonTypeInfo<int> Int32
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _Int32 ??= (JsonTypeInfo<int>)Options.GetTypeInfo(typeof(int));
        }

        /// <summary>
        /// Uses the built-in Int32 converter unless a converter in options claims int.
        /// </summary>
        private JsonTypeInfo<int> Create_Int32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out JsonTypeInfo<int> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<int>(options, JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Holds the long metadata in _Int64 after the first read.
        /// </summary>
        public JsonTypeInfo<long> Int64
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _Int64 ??= (JsonTypeInfo<long>)Options.GetTypeInfo(typeof(long));
        }

        /// <summary>
        /// Uses the built-in Int64 converter unless a converter in options claims long.
        /// </summary>
        private JsonTypeInfo<long> Create_Int64(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<long>(options, out JsonTypeInfo<long> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<long>(options, JsonMetadataServices.Int64Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Holds the long? metadata in _NullableInt64 after the first read.
        /// </summary>
        public JsonTypeInfo<long?> NullableInt64
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _NullableInt64 ??= (JsonTypeInfo<long?>)Options.GetTypeInfo(typeof(long?));
        }

        /// <summary>
        /// long? has no built-in converter instance of its own; when nothing in options claims
        /// long?, a nullable converter is built around the long converter obtained from the same
        /// options.
        /// </summary>
        private JsonTypeInfo<long?> Create_NullableInt64(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<long?>(options, out JsonTypeInfo<long?> jsonTypeInfo))
            {
                JsonConverter converter = JsonMetadataServices.GetNullableConverter<long>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<long?>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Holds the string metadata in _String after the first read.
        /// </summary>
        public JsonTypeInfo<string> String
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _String ??= (JsonTypeInfo<string>)Options.GetTypeInfo(typeof(string));
        }

        /// <summary>
        /// Uses the built-in string converter unless a converter in options claims string.
        /// </summary>
        private JsonTypeInfo<string> Create_String(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out JsonTypeInfo<string> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<string>(options, JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Holds the uint metadata in _UInt32 after the first read.
        /// </summary>
        public JsonTypeInfo<uint> UInt32
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Reflection fallback is never used if source generation is enabled.")]
            get => _UInt32 ??= (JsonTypeInfo<uint>)Options.GetTypeInfo(typeof(uint));
        }

        /// <summary>
        /// Uses the built-in UInt32 converter unless a converter in options claims uint.
        /// </summary>
        private JsonTypeInfo<uint> Create_UInt32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<uint>(options, out JsonTypeInfo<uint> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<uint>(options, JsonMetadataServices.UInt32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Initializes a new instance of the JSON serialization context for member source generation.
        /// </summary>
        public JsonSourceGenerationContext() : base(null) { }

        /// <summary>
        /// Initializes a new instance of the JSON serialization context for member source generation using the specified options.
        /// </summary>
        public JsonSourceGenerationContext(JsonSerializerOptions options) : base(options) { }

        /// <summary>
        /// On a match the type is wrapped as a plain value around the found converter, so no
        /// collection or object metadata is ever built for it. The method returns true in that
        /// case; otherwise the out value is null and it returns false.
        /// </summary>
        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(JsonSerializerOptions options, out JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            JsonConverter converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            jsonTypeInfo = null;
            return false;
        }

        /// <summary>
        /// Scans options.Converters in list order and skips null entries; the first converter whose
        /// CanConvert accepts the type wins. For example, if the converters at index 0 and index 2
        /// both accept DateTime, the one at index 0 is used. It returns null when no converter
        /// matches.
        /// </summary>
        private static JsonConverter GetRuntimeConverterForType(Type type, JsonSerializerOptions options)
        {
            for (int i = 0; i < options.Converters.Count; i++)
            {
                JsonConverter converter = options.Converters[i];

                if (converter != null && converter.CanConvert(type))
                {
                    // CanConvert was just checked in the loop, so the check inside ExpandConverter
                    // is turned off to avoid repeating it.
                    return ExpandConverter(type, converter, options, validateCanConvert: false);
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a converter into one usable for the exact type. A plain converter is returned
        /// unchanged, while a factory is replaced by the converter it creates for that type.
        /// </summary>
        private static JsonConverter ExpandConverter(Type type, JsonConverter converter, JsonSerializerOptions options, bool validateCanConvert = true)
        {
            // Only reached with validateCanConvert true; the scan above always passes false.
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new InvalidOperationException(string.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
            }

            if (converter is JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options);
                // Only one level of factory is unwrapped, so a factory that returns null or
                // another factory is an error rather than something to unwrap again.
                if (converter is null || converter is JsonConverterFactory)
                {
                    throw new InvalidOperationException(string.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
                }
            }

            return converter;
        }

        /// <summary>
        /// Gets metadata for the specified type.
        /// </summary>
        public override JsonTypeInfo GetTypeInfo(Type type)
        {
            // The result of TryGetTypeInfo is ignored, so a type the options cannot resolve gives
            // null here instead of an exception.
            Options.TryGetTypeInfo(type, out JsonTypeInfo info);
            return info;
        }

        /// <summary>
        /// Matches by exact Type equality, so a derived type or a different closed generic such as
        /// List&lt;string&gt; is not matched here. Each call builds a new JsonTypeInfo; keeping the
        /// result is left to the caller and to the cached properties above. Since every branch
        /// tests a distinct type, reordering the checks does not change which builder runs.
        /// </summary>
        JsonTypeInfo IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
        {
            if (type == typeof(bool)) return Create_Boolean(options);
            if (type == typeof(bool?)) return Create_NullableBoolean(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ActiveEventPayload2)) return Create_ActiveEventPayload2(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.AliasInfo)) return Create_AliasInfo(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.AliasStatusType)) return Create_AliasStatusType(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.BenefitsAfterExpirationData)) return Create_BenefitsAfterExpirationData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ChannelProductData)) return Create_ChannelProductData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.DeviceInfo2)) return Create_DeviceInfo2(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ExpiredBenefitsData)) return Create_ExpiredBenefitsData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ExpiredSubscriptionData)) return Create_ExpiredSubscriptionData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ExpiredSubscriptionData[])) return Create_ExpiredSubscriptionDataArray(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ExpiringSubscriptionData)) return Create_ExpiringSubscriptionData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.ExpiringSubscriptionData[])) return Create_ExpiringSubscriptionDataArray(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.FullSlotsSubscriptionData)) return Create_FullSlotsSubscriptionData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.FullSlotsSubscriptionData[])) return Create_FullSlotsSubscriptionDataArray(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.LastPaymentData)) return Create_LastPaymentData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.License)) return Create_License(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.LoginType)) return Create_LoginType(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.BrivoViaCachedData2)) return Create_BrivoViaCachedData2(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.PurchaseInfo2)) return Create_PurchaseInfo2(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.PurchaseInfoStatus)) return Create_PurchaseInfoStatus(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.SubscriptionData)) return Create_SubscriptionData(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.SubscriptionData[])) return Create_SubscriptionDataArray(options);
            if (type == typeof(global::QuareFen.BrivoVia.Data.UserInfoData2)) return Create_UserInfoData2(options);
            // Only these exact closed generic types are matched, so a Dictionary with other type
            // arguments falls through to null.
            if (type == typeof(global::System.Collections.Generic.Dictionary<string, string>)) return Create_DictionaryStringString(options);
            if (type == typeof(global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>)) return Create_ListAliasInfo(options);
            if (type == typeof(global::System.DateTime)) return Create_DateTime(options);
            if (type == typeof(int)) return Create_Int32(options);
            if (type == typeof(long)) return Create_Int64(options);
            if (type == typeof(long?)) return Create_NullableInt64(options);
            if (type == typeof(string)) return Create_String(options);
            if (type == typeof(uint)) return Create_UInt32(options);
            // Null tells the caller that this resolver has no metadata for the type.
            return null;
        }
    }
}
