/*
 * Maps a tag between its ITag data model and a business object, writing only the name back and
 * comparing by name and id.
 */
using BelriZo.Business.Data;
using System;

namespace BelriZo.Business
{
    public class Tag
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public static Tag FromDataModel(ITag model)
        {
            return new Tag()
            {
                Id = model.Id,
                Name = model.Name
            };
        }

        internal void CopyToDataModel(ITag model, ICredentialObject credObj)
        {
            model.Name = Name;
        }

        /// <summary>
        /// Returns true only when Name (ordinal string equality) and Id both match.
        /// </summary>
        public bool EqualToModel(ITag tag)
        {
            return (Name == tag.Name && Id == tag.Id);
        }
    }
}
