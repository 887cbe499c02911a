using System.Text.Json.Serialization;
using QuareFen.BrivoVia.Data;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json;

namespace QuareFen.BrivoVia.Serialization
{
    [JsonSerializable(typeof(BrivoViaCachedData2), GenerationMode = JsonSourceGenerationMode.Default)]
    public partial class JsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
