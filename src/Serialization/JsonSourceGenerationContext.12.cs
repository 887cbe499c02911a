#nullable enable annotations
namespace QuareFen.BrivoVia.Serialization
{
    using QuareFen.BrivoVia.Data;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::QuareFen.BrivoVia.Data.MSConnectCachedData2), GenerationMode = global::System.Text.Json.Serialization.JsonSourceGenerationMode.Default)]
    public partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
    }
}
