/*
 * Converts a challenge question between the business Question object and a form-friendly view
 * model. For image questions, FromQuestion packs each AnswerMedia byte array into ImageInput as a
 * Base64 string followed by a semicolon, and ToQuestion splits that text back into AnswerMedia
 * items. Other question types carry no media either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;
using Kendo.Mvc.UI;
using Obtics.Collections;

namespace BelriZo.Website.Areas.Admin.Models {
	public class VMQuestion_Edit {

		public Guid Id { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionType")]
		public BelriZo.Business.QuestionTypeEnum QuestionType { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionTitle")]
		[Required]
		public string QuestionTitle { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ChallengeQuestionText")]
		public string QuestionText { get; set; }

		public string ImageInput { get; set; }

		public void FromQuestion(Question question) {
			Id = question.Id;
			QuestionType = question.QuestionType;
			QuestionTitle = question.QuestionTitle;
			QuestionText = question.QuestionText;
			ImageInput = string.Empty;
			if(QuestionType == QuestionTypeEnum.Image) {
				foreach(AnswerMedia item in question.AnswerMedia) {
					// Base64 text never contains ';', so it can delimit entries: two images give
					// two Base64 strings, each ending in ';'.
					ImageInput = string.Format("{0}{1};", ImageInput, Convert.ToBase64String(item.MediaContent, 0, item.MediaContent.Length));
				}
			}
		}

		public Question ToQuestion() {
			// Non-image questions keep this empty list, so AnswerMedia is never null on the
			// result.
			List<AnswerMedia> mediaCollection = new List<AnswerMedia>();
			if(QuestionType == QuestionTypeEnum.Image) {
				string[] images = ImageInput.Split(';');
				// The trailing ';' leaves an empty last element, which the filter drops; a segment
				// that isn't valid Base64 makes Convert.FromBase64String throw FormatException.
				mediaCollection = new List<AnswerMedia>(images.Where(img => img != string.Empty).Select(x => new AnswerMedia() { MediaContent = Convert.FromBase64String(x) }));
			}

			Question question = new Question() {
				Id = Id,
				QuestionType = QuestionType,
				QuestionTitle = QuestionTitle,
				QuestionText = QuestionText,
				AnswerMedia = mediaCollection
			};
			return question;
		}
	}
}
