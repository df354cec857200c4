/*
 * View model that pairs an IRole with its name, credentials and credential groups, plus a
 * SelectedCredential string that has no model map of its own.
 */
using System;
using System.Collections.Generic;
using BelriZo.Data;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;
using SelviTia.Support.Wpf;

namespace BelriZo.Website.Areas.Admin.Models
{
   public class VMCredentialRole : VMBase<VMCredentialRole, IRole>
   {
      private ModelMap IdMap;
      private ModelMap NameMap;
      private ModelMap CredentialsMap;
      private ModelMap CredentialGroupsMap;

      public String Name { get; set; }

      public IEnumerable<ICredential> Credentials { get; set; }
      public IEnumerable<ICredentialGroup> CredentialGroups { get; set; }

      [DataType("SelectedCredential")]
      public String SelectedCredential { get; set; }

      /// <summary>
      /// Each ModelMap call names one model property by expression and keeps the returned map in a
      /// field; SelectedCredential gets no such call here.
      /// </summary>
      public VMCredentialRole() : base(true)
      {
         IdMap = ModelMap(m => m.Id);
         NameMap = ModelMap(m => m.Name);
         CredentialsMap = ModelMap(m => m.Credentials);
         CredentialGroupsMap = ModelMap(m => m.CredentialGroups);
      }
   }



}
