/*
 * Base class for activation messages. It carries the DataBlock that each payload wraps, fixed at
 * construction.
 */
namespace Pleasant.Licensing.Data
{
    public abstract class ActivationPayload
    {
        protected ActivationPayload(DataBlock data)
        {
            Data = data;
        }

        public DataBlock Data { get; private set; }
    }
}
