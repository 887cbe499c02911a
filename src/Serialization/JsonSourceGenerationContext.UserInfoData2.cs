#pragma warning disable CS8765

namespace QuareFen.BrivoVia.Serialization
{
    public partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Returns one JsonPropertyInfo per public property of UserInfoData2, so that
        /// System.Text.Json can read and write instances through static lambdas instead of
        /// reflecting over getters and setters. Each entry is built the same way: a
        /// JsonPropertyInfoValues&lt;T&gt; record is filled in, then bound to the given options by
        /// CreatePropertyInfo, so converters and policies are resolved against those options. The
        /// array index is the property's position, and it matches the order in which
        /// UserInfoData2SerializeHandler writes the same properties.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UserInfoData2PropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length of 16 must equal the number of slots filled below, 0 through 15; a
            // seventeenth assignment without growing the array would throw
            // IndexOutOfRangeException at index 16.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[16];

            // Converter, IgnoreCondition and NumberHandling are null, so each falls back to what
            // the options supply for a string. JsonPropertyName is null, so the JSON name comes
            // from PropertyName run through any naming policy on the options; with a camel-case
            // policy, "UserName" would become "userName". AttributeProviderFactory reflects on the
            // property by name and type only when its attributes are requested.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).UserName,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).UserName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("UserName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo ties this record to the options passed in; the same record
            // pattern repeats for every later slot, with only the name, type and accessors
            // changing.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Email,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Email = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Email",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("Email", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Token,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Token = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Token",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("Token", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            // The DateTime entry carries no converter of its own, so the metadata path uses
            // whatever DateTime converter the options resolve.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).TokenExpires,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).TokenExpires = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TokenExpires",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("TokenExpires", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info3);
            // The LoginType entry takes its converter from the options as well, so on this path
            // the enum is written as a number or as a string depending on how those options are
            // configured.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::QuareFen.BrivoVia.Data.LoginType> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).LoginType,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).LoginType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LoginType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("LoginType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::QuareFen.BrivoVia.Data.LoginType), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::QuareFen.BrivoVia.Data.LoginType>(options, info4);
            // IsSingleSign and AssociationHappendOnCurrentLogin in the next slot are plain bool
            // entries; the property names are kept exactly as they are spelled on UserInfoData2,
            // because GetProperty looks them up by that string.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).IsSingleSign,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).IsSingleSign = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsSingleSign",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("IsSingleSign", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).AssociationHappendOnCurrentLogin,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).AssociationHappendOnCurrentLogin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AssociationHappendOnCurrentLogin",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("AssociationHappendOnCurrentLogin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).ProfilePictureUrl,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).ProfilePictureUrl = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProfilePictureUrl",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("ProfilePictureUrl", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).AccountId,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).AccountId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AccountId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("AccountId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
            // CustomProfile is typed bool here, and the lookup passes typeof(bool), so the
            // reflection lookup only matches a property with that exact type.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).CustomProfile,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).CustomProfile = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CustomProfile",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("CustomProfile", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).CurrentAlias,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).CurrentAlias = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CurrentAlias",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("CurrentAlias", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info11 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).PhoneNumber,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).PhoneNumber = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PhoneNumber",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("PhoneNumber", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info12 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).IsGDPRCompliant,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).IsGDPRCompliant = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsGDPRCompliant",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("IsGDPRCompliant", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info12);
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info13 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Verified,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Verified = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Verified",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("Verified", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info13);
            // Aliases is a List<AliasInfo>; the metadata path serializes its elements through the
            // type info that the options hold for that list type.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>> info14 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Aliases,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).Aliases = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Aliases",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("Aliases", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::QuareFen.BrivoVia.Data.AliasInfo>>(options, info14);
            // HasPassword is bool?, so on the metadata path a missing value round-trips as JSON
            // null rather than false.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool?> info15 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::QuareFen.BrivoVia.Data.UserInfoData2),
                Converter = null,
                Getter = static obj => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).HasPassword,
                Setter = static (obj, value) => ((global::QuareFen.BrivoVia.Data.UserInfoData2)obj).HasPassword = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HasPassword",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::QuareFen.BrivoVia.Data.UserInfoData2).GetProperty("HasPassword", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool?), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool?>(options, info15);

            // Every slot from 0 to 15 has been assigned at this point, so the caller gets no null
            // entries.
            return properties;
        }

        /// <summary>
        /// Writes a UserInfoData2 directly as a JSON object, without going through the property
        /// table, in the same property order as UserInfoData2PropInit. Because the booleans,
        /// strings and the DateTime are written with fixed writer calls, any converter registered
        /// on the options for those types does not affect this path. Only LoginType and HasPassword
        /// go through type infos, and only Aliases goes through another handler.
        /// </summary>
        private void UserInfoData2SerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::QuareFen.BrivoVia.Data.UserInfoData2? value)
        {
            // A null instance becomes the JSON literal null, and the early return keeps the writer
            // from opening an object that would never be filled.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Opens the object that WriteEndObject closes below; every property write in between
            // must stay inside this pair, or the writer would be left with an unbalanced object.
            writer.WriteStartObject();

            // The string overloads of Utf8JsonWriter.WriteString write JSON null when the value is
            // null, so a missing UserName, Email or Token still appears as a property with a null
            // value.
            writer.WriteString(PropName_UserName, value.UserName);
            writer.WriteString(PropName_Email, value.Email);
            writer.WriteString(PropName_Token, value.Token);
            // The DateTime overload of WriteString writes the value as an ISO 8601 string, which
            // is independent of any DateTime converter on the options.
            writer.WriteString(PropName_TokenExpires, value.TokenExpires);
            // JsonSerializer.Serialize writes only a value, so the property name has to be written
            // first; without this call the writer would reject a bare value inside an object.
            writer.WritePropertyName(PropName_LoginType);
            // Going through the LoginType type info lets the options decide the enum's form, for
            // example a number or a name, so it matches the metadata path.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LoginType, this.LoginType);
            // Booleans are written as the literals true and false.
            writer.WriteBoolean(PropName_IsSingleSign, value.IsSingleSign);
            writer.WriteBoolean(PropName_AssociationHappendOnCurrentLogin, value.AssociationHappendOnCurrentLogin);
            writer.WriteString(PropName_ProfilePictureUrl, value.ProfilePictureUrl);
            writer.WriteString(PropName_AccountId, value.AccountId);
            writer.WriteBoolean(PropName_CustomProfile, value.CustomProfile);
            writer.WriteString(PropName_CurrentAlias, value.CurrentAlias);
            writer.WriteString(PropName_PhoneNumber, value.PhoneNumber);
            writer.WriteBoolean(PropName_IsGDPRCompliant, value.IsGDPRCompliant);
            writer.WriteBoolean(PropName_Verified, value.Verified);
            // The name is written here because ListAliasInfoSerializeHandler writes only the array
            // value, or null if the list is null.
            writer.WritePropertyName(PropName_Aliases);
            this.ListAliasInfoSerializeHandler(writer, value.Aliases);
            // As with LoginType, the name is written first because Serialize emits only the value.
            writer.WritePropertyName(PropName_HasPassword);
            // Serializing through the NullableBoolean type info writes true, false, or, when
            // HasPassword has no value, the property name followed by null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.HasPassword, this.NullableBoolean);

            // Closes the object opened at WriteStartObject, so the writer is back at the depth it
            // was at on entry.
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access, ??= resolves the type info from Options, casts it to the generic form
        /// and stores it in _DictionaryStringString; later reads return the stored instance without
        /// asking the options again.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> DictionaryStringString => this._DictionaryStringString ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, string>));
    }
}
