/*
 * Maps password-generation settings between IPasswordProfile data models and this business object.
 * FromDataModel builds a new instance from a model, and CopyToModel writes the editable settings
 * back into an existing model.
 */
using BelriZo.Business.Data;
using System;

namespace BelriZo.Business.PasswordProfile
{
    public class PasswordProfile
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Length { get; set; }       
        public bool Uppercase { get; set; }     
        public bool Lowercase { get; set; }       
        public bool Digits { get; set; }      
        public bool Symbols { get; set; }

        public static PasswordProfile FromDataModel(IPasswordProfile model)
        {
            // A null model gives a null profile rather than an exception.
            if (model == null) return null;

            return new PasswordProfile
            {
                Id = model.Id,
                Name = model.Name,
                Length = model.Length,
                Uppercase = model.Uppercase,
                Lowercase = model.Lowercase,
                Digits = model.Digits,
                Symbols = model.Symbols
            };
        }

        /// <summary>
        /// Id is not copied, so the target model keeps its own key. A null model throws
        /// NullReferenceException.
        /// </summary>
        public void CopyToModel(IPasswordProfile model)
        {
            model.Name = Name;
            model.Length = Length;
            model.Uppercase = Uppercase;
            model.Lowercase = Lowercase;
            model.Digits = Digits;
            model.Symbols = Symbols;
        }
    }
}
