namespace obsaTec.Database.Models.Models9
{
    /// <summary>
    /// A temperature sensor of the nine-button model: the sensor's fields and its mode of work.
    /// </summary>
    public class TemperatureSensors9 : TemperatureSensors
    {
        public int AllVariantMode { get; set; }
    }
}
