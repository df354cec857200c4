/*
 * Carries a named client configuration XML record between the data layer and callers.
 * FromDataModel reads a record into a new object, and CopyToDataModel writes edits back into an
 * existing record.
 */
using System;
using MelveTec;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class ClientConfig
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ConfigXml { get; set; }
        public string Client { get; set; }

        public static ClientConfig FromDataModel(IClientConfig model)
        {
            if (model == null) {
                return null;
            }
            var result = new ClientConfig
            {
                Id = model.Id
                , Name = model.Name
                , ConfigXml = model.ConfigXml
                , Client = model.Client
            };
            return result;
        }

        /// <summary>
        /// A partial update: a null property keeps the model's current value, so an empty string
        /// overwrites a field but null never clears it. Id is never copied.
        /// </summary>
        internal void CopyToDataModel(IClientConfig model)
        {
            model.Name = this.Name ?? model.Name;
            model.ConfigXml = this.ConfigXml ?? model.ConfigXml;
            model.Client = this.Client ?? model.Client;
        }

    }
}
