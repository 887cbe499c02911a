using System.Text.Json.Serialization;

namespace QuareFen.BrivoVia.Serialization
{
    [JsonSerializable(typeof(Data.MSConnectCachedData2), GenerationMode = JsonSourceGenerationMode.Default)]
    public partial class JsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
