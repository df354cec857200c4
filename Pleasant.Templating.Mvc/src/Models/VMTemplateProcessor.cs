/*
 * View models for a template processor and its parameters. The processor view model fixes the
 * output type from its TOutput argument and passes it to the parameters view model on load. The
 * parameters view model copies the layout type, data type and optional template id to and from
 * TemplateProcessorParameters.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Pleasant.Processing;
using Pleasant.Processing.Mvc;
using Pleasant.Processing.Mvc.Models;

namespace Pleasant.Templating.Mvc.Models
{
	public class VMTemplateProcessor<TProcessor, TOutput> : VMProcessor<TProcessor>
		where TProcessor : TemplateProcessor<TemplateProcessorParameters, TOutput>
	{
		#region Constructor
		public VMTemplateProcessor(
            ProcessorParametersViewModelFactory parametersViewModelFactory) : base(parametersViewModelFactory)
		{
		}
		#endregion

		protected override void DoSpecialLoadFromModel(IProcessorInstance model, bool displayFieldsOnly)
		{
			// The base load runs first, so OutputType is set on the Parameters object present
			// after it.
			base.DoSpecialLoadFromModel(model, displayFieldsOnly);
			var myModel = Parameters as VMTemplateProcessorParameters;
			if (myModel != null)
			{
				myModel.OutputType = typeof(TOutput);
			}
		}

	}

	public class VMTemplateProcessorParameters : VMProcessorParameters<TemplateProcessorParameters>
	{
		[DisplayName("Layout")]
		[Required]
		public string TemplateLayoutType { get; set; }

		[Required]
		[DisplayName("Data Type")]
		public string TemplateDataType { get; set; }

		[DisplayName("Template")]
		public System.Guid? TemplateInstanceId { get; set; }

		/// <summary>
		/// OutputType is not copied to or from TemplateProcessorParameters; it only comes from the
		/// processor view model's load.
		/// </summary>
		[ReadOnly(true)]
		public System.Type OutputType { get; set; }

        public override TemplateProcessorParameters ToParameterObject()
		{
			return new TemplateProcessorParameters()
			{
				TemplateLayoutType = TemplateLayoutType,
				TemplateDataType = TemplateDataType,
				TemplateInstanceId = TemplateInstanceId
			};
		}

        public override void FromParameterObject(TemplateProcessorParameters parameters)
		{
			TemplateLayoutType = parameters.TemplateLayoutType;
			TemplateDataType = parameters.TemplateDataType;
			TemplateInstanceId = parameters.TemplateInstanceId;
		}
	}


}
