using BelriZo.Business.Data;
using Pleasant;
using Pleasant.Authorization;
using MelveTec;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Messages;
using BeltaTor.TwoFactor;
using BeltaTor.Validation;
using Pleasant.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.Contracts;
using System.Linq;
using BelriZo.Business.SelfServePasswordReset.Emails;
using AdministerUsersPermission = BeltaTor.AdministerUsersPermission;

namespace BelriZo.Business.SelfServePasswordReset
{
    public class SelfServeResetBusinessLayer : ISelfServeResetBusinessLayer
    {
        private readonly IAuditService _auditService;
        private readonly IIdentityConfigurationSource _identityConfigSource;
        private readonly IPasswordResetEmailService _resetEmailService;
        private readonly IDirectoryConnectionFactory _dirConnectionFactory;

        public SelfServeResetBusinessLayer(IAuditService auditService, IIdentityConfigurationSource iic, IPasswordResetEmailService resetEmailService, IDirectoryConnectionFactory directoryConnectionFactory)
        {
            _auditService = auditService;
            _identityConfigSource = iic;
            _resetEmailService = resetEmailService;
            _dirConnectionFactory = directoryConnectionFactory;
        }

        private IIdentityConfiguration IdentityConfiguration => _identityConfigSource.Build();

        /// <summary>
        /// Gets a <see cref="User"/> OR a <see cref="ResetUser"/> (as a <see cref="User"/>) with the specified ID.
        /// </summary>
        /// <param name="userId">The ID of the <see cref="User"/> or <see cref="ResetUser"/> to retrieve.</param>
        /// <returns>A <see cref="UserAndReset"/> object which contains an IUser object with the data of the user, possibly from the reset user table. This object also contains a boolean that describes whether the user was retrieved via the reset user table.</returns>
        public UserAndReset GetUserOrResetUserAndReset(Guid userId)
        {
            using (var scope = new DataScope())
            {
                var isReset = false;
                var user = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.Id == userId);

                if (user == null)
                {
                    var resetUser = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == userId);

                    if (resetUser != null)
                    {
                        user = resetUser.CopyToUser();
                        isReset = true;
                    }
                }

                return new UserAndReset(user, isReset);
            }
        }

        /// <summary>
        ///     Finds a user by userName, or by directory alias@userName.
        /// </summary>
        private T FindByUserName<T>(DataRepository repo, string userName) where T : IFindableUser
        {
            userName = userName.Trim().ToLowerInvariant();
            var linq = repo.Linq<T>();
            var filtered = linq.Where(x => x.UserName.ToLowerInvariant() == userName);
            if (filtered.Count() == 1)
            {
                return filtered.Single();
            }

            var splitName = userName.Split('@');
            if (splitName.Length <= 1)
            {
                filtered = filtered.Where(x => x.Directory == null);
                return filtered.SingleOrDefault();
            }

            // fall through to directory/alias search if we haven't returned by now

            filtered = repo.Linq<T>().Where(u =>
                                            u.UserName.ToLowerInvariant() == splitName[0] &&
                                            u.Directory.Alias.ToLowerInvariant() == String.Join("@", splitName.Skip(1)));
            return filtered.SingleOrDefault();
        }

        public T FindByEmail<T>(DataRepository repo, string email) where T : IFindableUser
        {
            email = email.Trim().ToLowerInvariant();
            return repo.Linq<T>().SingleOrDefault(x => x.Email.ToLowerInvariant() == email);
        }

        private T FindByUserNameOrEmail<T>(DataRepository repo, string userName) where T : class, IFindableUser
        {
            var result = FindByUserName<T>(repo, userName);

            if (result == null)
            {
                result = FindByEmail<T>(repo, userName);
            }

            return result;
        }


        /// <summary>
        /// Gets a <see cref="User"/> OR a <see cref="ResetUser"/> (as a <see cref="User"/>) with the specified username.
        /// </summary>
        /// <param name="username">The username of the <see cref="User"/> or <see cref="ResetUser"/> to retrieve.</param>
        /// <returns>A <see cref="UserAndReset"/> object which contains an IUser object with the data of the user, possibly from the reset user table. This object also contains a boolean that describes whether the user was retrieved via the reset user table.</returns>
        public UserAndReset GetUserOrResetUserAndReset(string username)
        {
            var isReset = false;

            using (var scope = new DataScope())
            {
                var user = FindByUserNameOrEmail<IUser>(scope.Repository, username);
                if (user == null)
                {
                    var resetUser = FindByUserNameOrEmail<IResetUser>(scope.Repository, username);
                    if (resetUser != null)
                    {
                        user = resetUser.CopyToUser();
                        isReset = true;
                    }
                }

                return new UserAndReset(user, isReset);
            }
        }

        /// <summary>
        ///     Gets a <see cref="User" /> OR a <see cref="ResetUser" /> (as a <see cref="User" />) with the specified ID.
        /// </summary>
        /// <param name="userId">The ID of the <see cref="User" /> or <see cref="ResetUser" /> to retrieve.</param>
        /// <returns>
        ///     The <see cref="User" /> or <see cref="ResetUser" /> with a matching <paramref name="userId" /> (or null if no
        ///     match was found).
        /// </returns>
        public IUser GetUserOrResetUser(Guid userId)
        {
            return GetUserOrResetUserAndReset(userId).User;
        }

        /// <summary>
        ///     Gets a <see cref="User" /> OR a <see cref="ResetUser" /> (as a <see cref="User" />) with the specified username.
        /// </summary>
        /// <param name="username">The username of the <see cref="User" /> or <see cref="ResetUser" /> to retrieve.</param>
        /// <returns>
        ///     The <see cref="User" /> or <see cref="ResetUser" /> with a matching <paramref name="username" /> (or null if no
        ///     match was found).
        /// </returns>
        public IUser GetUserOrResetUser(string username)
        {
            return GetUserOrResetUserAndReset(username).User;
        }

        public IResetData GetResetDataForUser(Guid userId)
        {
            using (var scope = new DataScope())
            {
                IResetData rd = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.Id == userId)?.ResetDatas.SingleOrDefault() ??
                                scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == userId)?.ResetDatas.SingleOrDefault();

                return rd ?? CreateResetDataForUser(userId);
            }
        }

        /// <summary>
        ///     Creates and adds a <see cref="ResetData" /> object to a <see cref="User" />/<see cref="ResetUser" />'s collection of
        ///     <see cref="IResetData" />.
        /// </summary>
        /// <param name="userId">The ID of the <see cref="User" /> or <see cref="ResetUser" /> to create <see cref="ResetData" /> for.</param>
        /// <returns>A newly created <see cref="ResetData" /> object.</returns>
        protected IResetData CreateResetDataForUser(Guid userId)
        {
            using (var scope = new DataScope())
            {
                var user = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.Id == userId);
                if (user == null)
                {
                    var resetUser = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == userId);
                    resetUser.ResetDatas.Add(new ResetData());
                    scope.Repository.Flush();
                    return resetUser.ResetDatas.Single();
                }

                user.ResetDatas.Add(new ResetData());
                scope.Repository.Flush();
                return user.ResetDatas.Single();
            }
        }

        /// <summary>
        /// Gets the Challenge collection in the applicable IChallengePolicy. "Applicable IChallengePolicy" determined by the User's specified policy setting the IUserPolicy for their role groups and User Ids.
        /// </summary>
        /// <remark>
        /// If the User or ResetUser do not have an IChallengePolicy, and the global IChallengePolicy is disabled, this function will return null.
        /// </remark>
        /// <exception cref="BLFaultExceptionInvalidArgument">Throws if a user cannot be found.</exception>
        /// <param name="userId">The UserId to fetch</param>
        private IChallengePolicy GetAppliedChallengePolicy(Guid userId)
        {
            using (var scope = new DataScope())
            {
                // Check to see if there's a user with this id.
                var user = GetUserOrResetUser(userId);

                if (user == null)
                {
                    throw new BLFaultExceptionInvalidArgument("");
                }

                // Fetch the user policy.
                var policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                scope.Repository.Refresh(policy);
                return policy.ChallengePolicy;
            }
        }

        #region IChallenge and IQuestion CRUD

        #region IQuestion

        #region Create

        public Guid CreateQuestion(BelriZoDataContext dataContext, Question question)
        {
            using (var scope = new DataScope())
            {
                // Get the active user.
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to create questions.");
                }

                // Create the model.
                var model = scope.Repository.New<IQuestion>();

                // Convert view model to data model.
                question.CopyToDataModel(model);

                // Save.
                scope.Repository.CreateAndFlush(model);

                // Log Success
                _auditService.Success(dataContext, AuditEventBase.QuestionCreated,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, model, null, null));

                return model.Id;
            }
        }

        #endregion

        #region Read

        /// <summary>
        ///     Gets the IQuestion with the specified title.
        /// </summary>
        /// <param name="title">The title of the IQuestion to retrieve.</param>
        /// <returns>
        ///     The first IQuestion with a matching title (null if no match was found).
        /// </returns>
        public Question ReadQuestion(BelriZoDataContext dataContext, string title)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes.
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                var model = scope.Repository.Linq<IQuestion>().SingleOrDefault(x => x.QuestionTitle == title);

                // Convert the data model to the view model.
                return Question.FromDataModel(model);
            }
        }

        public Question ReadQuestion(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                var model = scope.Repository.Linq<IQuestion>().SingleOrDefault(x => x.Id == id);

                // Convert the data model to the view model.
                return Question.FromDataModel(model);
            }
        }

        public Question ReadQuestion(BelriZoDataContext dataContext, Guid userId, int index)
        {
            using (new DataScope())
            {
                // Get the user.
                var resetData = GetResetDataForUser(userId);

                if (resetData == null)
                {
                    throw new BLFaultExceptionInvalidArgument("User with guid " + userId + " doesn't exist.");
                }

                if (resetData.ExpectedAnswers.Count <= index)
                {
                    return null;
                }

                var model = resetData.ExpectedAnswers[index].Question;

                return Question.FromDataModel(model);
            }
        }

        public IList<Question> ReadQuestions(BelriZoDataContext dataContext, IList<Guid> ids)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                var linqQuery = scope.Repository.Linq<IQuestion>();
                if (ids != null)
                {
                    linqQuery = linqQuery.Where(m => ids.Contains(m.Id));
                }

                // Convert the data model to the view model.
                return linqQuery.Select(m => Question.FromDataModel(m)).ToList();
            }
        }

        #endregion

        #region Update

        public void UpdateQuestion(BelriZoDataContext dataContext, Question question)
        {
            using (var scope = new DataScope())
            {
                // Get the active user
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to update questions.");
                }

                // Fetch the model
                var model = scope.Repository.Single<IQuestion>(question.Id);

                var aud = new AuditData();

                // Set up the audit data.
                aud.AddIfNeeded(question.QuestionTitle, model.QuestionTitle, null, "newTitle");
                aud.AddIfNeeded(question.QuestionType.ToString(), model.QuestionType.ToString(), "oldType", "newType");

                // Fail-safe condition - We don't care if the question has been changed if it's the same as the old one.
                if (question.QuestionText != model.QuestionText || model.AnswerMedias.Any(oldMedia => question.AnswerMedia.All(f => f.MediaContent != oldMedia.MediaContent)) ||
                    question.AnswerMedia.Any(newMedia => model.AnswerMedias.Count(f => f.MediaContent == newMedia.MediaContent) == 0))
                {
                    aud.Add("true", "newData");
                }

                // Log this.
                _auditService.Success(dataContext, AuditEventBase.QuestionUpdated,
                                      new AuditObjects(null, null, aud, null, null, null, null, null, null, null, null, null, null, null, null, model, null, null));

                // Convert view model to data model.
                question.CopyToDataModel(model);

                // Save.
                scope.Repository.SaveAndFlush(model);
            }
        }

        #endregion

        #region Delete

        public void DeleteQuestion(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                // Get the active user
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to delete questions.");
                }

                // Fetch the model
                var model = scope.Repository.Single<IQuestion>(id);

                // Make sure this object isn't in use by a challenge, and if it is, preemptively throw a helpful exception, so that the client can be aware of the problem to fix.
                if (scope.Repository.Linq<IChallenge>().Any(m => m.Question == model))
                {
                    throw new BLFaultException("Cannot delete a question that is in use by a challenge policy.");
                }

                // Log this.
                _auditService.Success(dataContext, AuditEventBase.QuestionDeleted,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, model, null, null));

                // Destroy it like it never happened.
                scope.Repository.DeleteAndFlush(model);
            }
        }

        public void RemoveUnnecessaryQuestionsFromUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scopy = new DataScope())
            {
                var user = GetUserOrResetUser(userId);
                var resetData = GetResetDataForUser(userId);
                var policy = GetAppliedChallengePolicy(user.Id);

                var questionList = new List<IExpectedAnswer>();

                foreach (var eachItem in resetData.ExpectedAnswers)
                {
                    var question = eachItem.Question.QuestionTitle;
                    if (policy.Challenges.All(x => x.Question.QuestionTitle != question))
                    {
                        questionList.Add(eachItem);
                    }
                }
                foreach (var eachquestion in questionList)
                {
                    eachquestion.ResetData = null;
                    scopy.Repository.Save(eachquestion);
                }
                scopy.Repository.Flush();
            }
        }

        /// <summary>
        ///     Given a Challenge Policy ID, goes through every single user and deletes all of their answers to questions that
        ///     aren't used by this challenge policy.
        /// </summary>
        /// <param name="dataContext">Unused parameter.</param>
        public void RemoveUnnecessaryUserQuestionsInChallengePolicy(BelriZoDataContext dataContext, Guid policyId)
        {
            using (var scope = new DataScope())
            {
                var userList = scope.Repository.List<IUser>();

                foreach (var eachUser in userList)
                {
                    var userPolicy = eachUser.GetAppliedUserPolicy(IdentityConfiguration);
                    scope.Repository.Refresh(userPolicy);
                    var policy = userPolicy.ChallengePolicy;

                    if (policy == null)
                    {
                        ResetAnswersForUser(dataContext, eachUser.Id);
                    }
                    else if (policy.Id == policyId)
                    {
                        RemoveUnnecessaryQuestionsFromUser(dataContext, eachUser.Id);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region IExpectedAnswer
        // IExpectedAnswer has no global CRUD functions; direct access to IExpectedAnswer is not necessary. It's all handled through IChallengePolicy and IUser modification.

        #region Create

        // Create not allowed; Users should set answers, and the answers they set questions only refer to questions that exist in their challenge policies.

        #endregion

        #region Read

        public IList<Answer> GetAnswersForUser(BelriZoDataContext dataContext, Guid userId, IList<Guid> questionIds)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                var reset = GetResetDataForUser(userId);
                var linqQuery = scope.Repository.Linq<IExpectedAnswer>().Where(m => m.ResetData.Id == reset.Id);
                if (questionIds != null)
                {
                    linqQuery = linqQuery.Where(m => (questionIds.Contains(m.Question.Id)));
                }

                // Convert the data model to the view model.
                return linqQuery.Select(m => Answer.FromDataModel(m)).ToList();
            }
        }

        #endregion

        #region Update

        public void SetAnswer(BelriZoDataContext dataContext, Answer answer)
        {
            using (var scope = new DataScope())
            {
                // Get the active user
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (activeUser.Id != answer.UserId && !activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to set answers for another user.");
                }

                var model = scope.Repository.Linq<IExpectedAnswer>().SingleOrDefault(m => (m.ResetData.User.Id == answer.UserId || m.ResetData.ResetUser.Id == answer.UserId) && m.Question.Id == answer.QuestionId);
                if (model == null)
                {
                    model = scope.Repository.New<IExpectedAnswer>();

                    // User do not exist, these two parameter cannot be populated, so throw exception
                    var resetData = GetResetDataForUser(answer.UserId);
                    if (resetData == null)
                    {
                        throw new BLFaultException("User " + answer.UserId + " does not exist.");
                    }

                    model.ResetData = resetData;
                    model.Question = scope.Repository.Single<IQuestion>(answer.QuestionId);
                }

                model.PlainTextAnswer = answer.AnswerText;

                if (model.Question.QuestionType == QuestionTypeEnum.Image)
                {
                    model.AnswerMedia = scope.Repository.Single<IAnswerMedia>(answer.AnswerMediaId);
                }

                // Save.
                scope.Repository.SaveAndFlush(model);

                // Log it

                _auditService.Success(dataContext, AuditEventBase.AnswerSet, new AuditObjects(null, null, null, null, null, null, null, null, null, null,
                                                                                  model.ResetData.User ??
                                                                                  model.ResetData.ResetUser.CopyToUser(),
                                                                                  null, null, null, null, model.Question, null, null));
            }
        }

        public void ResetAnswersForUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scope = new DataScope())
            {
                // Get the active user
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to reset answers for a user.");
                }

                var resetData = GetResetDataForUser(userId);

                // Remove all answers from this user
                resetData.ExpectedAnswers.Clear();

                // Save
                scope.Repository.Save(resetData);

                // Sync all the way down the hierarchy so that questions/answers are in synch with data store
                scope.Repository.Flush();

                var user = GetUserOrResetUser(userId);
                // Log success
                if (user != null)
                {
                    _auditService.Success(dataContext, AuditEventBase.AnswersReset,
                                          new AuditObjects(null, null, null, null, null, null, null, null, null, null, user, null, null, null, null, null, null, null));
                }
            }
        }

        #endregion

        #region Delete

        // Delete not allowed; Users can set new questions (if their policies allow), and can change answers to other questions, but not delete answers to existing questions, ever.

        #endregion

        #endregion

        #region IChallengePolicy

        #region Create

        public Guid CreateChallengePolicy(BelriZoDataContext dataContext, ChallengePolicy policy)
        {
            using (var scope = new DataScope())
            {
                // Get the active user.
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to create challenge policies.");
                }

                // Create the model.
                var model = scope.Repository.New<IChallengePolicy>();

                // Convert view model to data model.
                policy.CopyToDataModel(model);

                // Save
                scope.Repository.CreateAndFlush(model);

                _auditService.Success(dataContext, AuditEventBase.ChallengePolicyCreated,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, null, null, null, null, model, null, null, null));

                return model.Id;
            }
        }

        #endregion

        #region Read

        public IList<ChallengePolicy> ReadChallengePolicies(BelriZoDataContext dataContext, IList<Guid> ids)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                var linqQuery = scope.Repository.Linq<IChallengePolicy>();
                if (ids != null)
                {
                    linqQuery = linqQuery.Where(m => ids.Contains(m.Id));
                }

                // Convert the data model to the view model.
                return linqQuery.Select(m => ChallengePolicy.FromDataModel(m)).ToList();
            }
        }

        #endregion

        #region Update

        public void UpdateChallengePolicy(BelriZoDataContext dataContext, ChallengePolicy policy)
        {
            // Get the active user
            using (var scope = new DataScope())
            {
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to update challenge policies.");
                }

                // Fetch the model.
                var model = scope.Repository.Single<IChallengePolicy>(policy.Id);

                var aud = new AuditData();

                // Set up audit data.
                aud.AddIfNeeded(model.Title, policy.Title, null, "newTitle");
                aud.AddIfNeeded(model.MustAnswerAtLeast, policy.MustAnswerAtLeast, "oldMinReset", "newMinReset");
                aud.AddIfNeeded(model.MinToEnroll, policy.MinToEnroll, "oldMinEnroll", "newMinEnroll");
                aud.AddIfNeeded(model.MaxAttempts, policy.MaxAttempts, "oldMaxAttempts", "newMaxAttempts");
                aud.AddIfNeeded(model.EmailRequired, policy.EmailRequired, "oldEmailRequired", "newEmailRequired");
                aud.AddIfNeeded(model.TwoFactorRequired, policy.TwoFactorRequired, "oldTwoFactorRequired", "newTwoFactorRequired");
                aud.AddIfNeeded(model.Disabled, policy.Disabled, "oldDisabled", "newDisabled");

                if (aud.Count > 0)
                {
                    // Log the successful transaction.
                    _auditService.Success(dataContext, AuditEventBase.ChallengePolicyUpdated,
                                          new AuditObjects(null, null, aud, null, null, null, null, null, null, null, null, null, null, null, model, null, null, null));
                }

                // Convert view model to data model.
                policy.CopyToDataModel(model);

                // Save
                scope.Repository.SaveAndFlush(model);
            }
        }

        #endregion

        #region Delete

        public void DeleteChallengePolicy(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                // Get the active user
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to delete challenge policies.");
                }

                // Fetch the model
                var model = scope.Repository.Single<IChallengePolicy>(id);

                // Make sure this object isn't in use by a user policy, and if it is, preemptively throw a helpful exception, so that the client can be aware of the problem to fix.
                if (scope.Repository.Linq<IUserPolicy>().Any(m => m.ChallengePolicy == model))
                {
                    throw new BLFaultException("Cannot delete a challenge policy that is in use by a user policy.");
                }

                // Log it
                _auditService.Success(dataContext, AuditEventBase.ChallengePolicyDeleted,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, null, null, null, null, model, null, null, null));

                // Destroy it like it never happened.
                scope.Repository.DeleteAndFlush(model);
            }
        }

        #endregion

        #region IChallenge

        // Regular CRUD can not be used on IChallenge; the IChallenge collection is automatically managed by IChallengePolicy's CRUD actions.

        /// <summary>
        ///     Given a IChallengePolicy ID, gets all IQuestion objects that are in a IChallenge object associated with that
        ///     policy.
        /// </summary>
        /// <param name="dataContext">Unused parameter.</param>
        /// <param name="id">The ID of the IChallengePolicy to fetch questions from.</param>
        /// <returns>
        ///     A List of IQuestion objects that are from challenges associated with the policy that has this matching
        ///     <paramref name="id" />.
        /// </returns>
        public IList<Question> ReadQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                // Get the active user, for auditing purposes
                var activeUser = dataContext.CurrentUser;

                // Fetch the model.
                return scope.Repository.Single<IChallengePolicy>(id).Challenges.Select(m => Question.FromDataModel(m.Question)).ToList();
            }
        }

        public bool QuestionsAllSame(List<QuestionInfo> oldList, List<QuestionInfo> newList)
        {
            int count = oldList.Count;
            if (newList.Count != count) { return false; }
            for (int i = 0; i < count; i++)
            {
                if (oldList[i].Id != newList[i].Id)
                {
                    return false;
                }
            }
            return true;
        }

        public class QuestionInfo
        {
            public Guid Id { get; set; }
            public string Title { get; set; }

            public QuestionInfo() { }

            public QuestionInfo(IQuestion model)
            {
                Id = model.Id;
                Title = model.QuestionTitle;
            }
        }

        public class QuestionIdComparer : IEqualityComparer<QuestionInfo>
        {
            public bool Equals(QuestionInfo x, QuestionInfo y)
            {
                return x.Id == y.Id;
            }

            public int GetHashCode(QuestionInfo info)
            {
                return info.Id.GetHashCode();
            }
        }

        public void LogQuestionChanges(List<QuestionInfo> oldList, List<QuestionInfo> newList, AuditData aud)
        {
            var comparer = new QuestionIdComparer();
            var addedQuestions = newList.Except(oldList, comparer).ToList();
            var removedQuestions = oldList.Except(newList, comparer).ToList();

            if (addedQuestions.Any())
            {
                aud["addedQuestions"] = string.Join(";", addedQuestions.Select(m => m.Title));
            }
            if (removedQuestions.Any())
            {
                aud["removedQuestions"] = string.Join(";", removedQuestions.Select(m => m.Title));
            }
            if (!QuestionsAllSame(oldList, newList))
            {
                aud["changedQuestions"] = "true";
            }
        }


        /// <summary>
        ///     Given a IChallengePolicy ID, goes through and deletes all IQuestion objects from its IChallenge collection, and
        ///     re-adds all of the questions in <paramref name="questionIds" />.
        /// </summary>
        /// <param name="dataContext">Unused parameter.</param>
        /// <param name="id">The ID of the IChallengePolicy to change questions in.</param>
        /// <param name="questionIds">A list of IDs of IQuestions to set Challenges to in the challenge policy.</param>
        public void SetAllQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid id, IList<Guid> questionIds)
        {
            var aud = new AuditData();

            // Get the active user.
            using (var scope = new DataScope())
            {
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to set questions for challenge policies.");
                }

                // Fetch the model
                var model = scope.Repository.Single<IChallengePolicy>(id);

                var oldList = model.Challenges.Select(m => new QuestionInfo(m.Question)).ToList();
                model.Challenges.Clear();

                // Fill policy with questions
                foreach (var eachQuestionId in questionIds ?? new List<Guid>())
                {
                    var newChallenge = scope.Repository.New<IChallenge>();
                    newChallenge.Question = scope.Repository.Single<IQuestion>(eachQuestionId);

                    model.Challenges.Add(newChallenge);
                }

                var newList = model.Challenges.Select(m => new QuestionInfo(m.Question)).ToList();


                // Save
                scope.Repository.SaveAndFlush(model);
                
                LogQuestionChanges(oldList, newList, aud);
                if (aud.ContainsKey("changedQuestions"))
                {
                    _auditService.Success(dataContext, AuditEventBase.ChallengePolicyUpdated,
                                          new AuditObjects(null, null, aud, null, null, null, null, null, null, null, null, null, null, null, model, null, null, null));
                }
            }
        }

        #endregion

        #region IUserPolicy Association

        /// <summary>
        ///     Given a IChallengePolicy and a IUserPolicy, associates the challenge policy with the user policy.
        /// </summary>
        /// <param name="dataContext">Unused parameter.</param>
        /// <param name="challengePolicyId">An IChallengePolicy to associate with a user policy.</param>
        /// <param name="userPolicyId">A IUserPolicy to associate with an IChallengePolicy.</param>
        public void AssignChallengePolicyToUserPolicy(BelriZoDataContext dataContext, Guid challengePolicyId, Guid userPolicyId)
        {
            using (var scope = new DataScope())
            {
                // Get the active user.
                IUser activeUser = dataContext.CurrentUser;

                // Make sure this user has permission to do this.
                if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to assign challenge policies to user policies.");
                }

                // Fetch the user model.
                var userModel = scope.Repository.Single<IUserPolicy>(userPolicyId);

                // Set the property.
                userModel.ChallengePolicy = challengePolicyId == Guid.Empty ? null : scope.Repository.Single<IChallengePolicy>(challengePolicyId);

                // Save
                scope.Repository.SaveAndFlush(userModel);

                // Log
                _auditService.Success(dataContext, AuditEventBase.ChallengePolicyAssignedToUserPolicy,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, null, null, null, userModel, userModel.ChallengePolicy, null, null, null));
            }
        }

        #endregion

        public void ReassignUserPoliciesForChallengePolicy(BelriZoDataContext dataContext, Guid challengePolicyId, IList<string> userPolicyNames)
        {
            int attempt = 0;
            while (attempt < 10)
            {
                using (var scope = new TransactionDataScope())
                {
                    try
                    {
                        var activeUser = dataContext.CurrentUser;

                        // Make sure this user has permission to do this.
                        if (!activeUser.HasPermission(new ChallengePoliciesPermission()))
                        {
                            throw new BLFaultExceptionAccessDenied($"Access denied. \"{activeUser.UserName}\" does not have permission to assign challenge policies to user policies.");
                        }

                        // First, remove all of this challenge policy's user policies.
                        var userPolicies = scope.Repository.Linq<IUserPolicy>().Where(x => x.ChallengePolicy.Id == challengePolicyId);
                        foreach (var eachPolicy in userPolicies)
                        {
                            if (userPolicyNames.Contains(eachPolicy.Name))
                            {
                                // mark so that we dont reload this into the challenge policy
                                userPolicyNames.Remove(eachPolicy.Name);
                            }
                            else
                            {
                                // removed userpolicy
                                AssignChallengePolicyToUserPolicy(dataContext, Guid.Empty, eachPolicy.Id);
                            }

                        }

                        // Then, go through and set all policies in the list.
                        foreach (var eachPolicy in userPolicyNames)
                        {
                            var userPolicy = scope.Repository.Linq<IUserPolicy>().SingleOrDefault(x => x.Name == eachPolicy);

                            if (userPolicy == null)
                            {
                                throw new BLFaultExceptionInvalidArgument($"Invalid argument. \"{activeUser.UserName}\" attempted to assign a challenge policy to a user policy that does not exist.");
                            }

                            AssignChallengePolicyToUserPolicy(dataContext, challengePolicyId, userPolicy.Id);
                        }

                        scope.FlushAndComplete();

                        break;
                    }
                    catch (DbException ex)
                    {
                        attempt++;
                        if (attempt == 10) throw;
                    }
                }
            }

        }

        /// <summary>
        /// Fetches the IChallengePolicy that should be applied to new users, or null if the default user policy has none.
        /// </summary>
        public ChallengePolicy GetDefaultChallengePolicy(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                var iPolicy = UserOptions.GetInstance().DefaultPolicy.ChallengePolicy;
                var vPolicy = iPolicy == null ? null : ChallengePolicy.FromDataModel(iPolicy);

                return vPolicy;
            }
        }

        /// <summary>
        /// Fetches the IChallengePolicy that is applicable for a user, either with the "assign_default_global_policy" tag, or UserPolicy settings for applied challenge policies.
        /// </summary>
        /// <remark>
        /// If the User or ResetUser do not have an IChallengePolicy, and the global IChallengePolicy is disabled, this function will return null.
        /// </remark>
        /// <exception cref="BLFaultExceptionInvalidArgument">Throws if a user cannot be found.</exception>
        public ChallengePolicy ReadChallengePolicyForUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (new DataScope())
            {
                var iPolicy = GetAppliedChallengePolicy(userId);
                var vPolicy = ChallengePolicy.FromDataModel(iPolicy);

                return vPolicy;
            }
        }

        /// <summary>
        ///     Fetches the collection of IQuestions that do not already have the IChallengePolicy associated with the side panel.
        ///     Some might consider it odd that a challenge policy detail side panel would trigger a question list, so this method is here to restore balance to the world.
        /// </summary>
        public List<Question> ReadAvailableQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid policyId)
        {
            using (var scope = new DataScope())
            {
                if (policyId == Guid.Empty)
                {
                    return scope.Repository.List<IQuestion>().Select(Question.FromDataModel).ToList();
                }
                var policy = scope.Repository.Single<IChallengePolicy>(policyId);
                return scope.Repository.List<IQuestion>().Where(x => policy.Challenges.All(y => y.Question.Id != x.Id)).Select(Question.FromDataModel).ToList();
            }
        }

        public Dictionary<string, bool> ReadUserPolicySettingsForChallengePolicy(BelriZoDataContext dataContext, Guid policyId)
        {
            using (var scope = new DataScope())
            {
                var policies = scope.Repository.List<IUserPolicy>();
                if (policyId == Guid.Empty)
                {
                    return policies.ToDictionary(p => p.Name, p => false);

                }
                var policy = scope.Repository.Single<IChallengePolicy>(policyId);
                return policies.ToDictionary(p => p.Name, p => policy.UserPolicies.Contains(p));
            }
        }

        public IList<ChallengePolicy> GetChallengePoliciesForQuestion(BelriZoDataContext dataContext, Guid questionId)
        {
            using (var unurolled = new DataScope())
            {
                return
                    unurolled.Repository.Linq<IChallengePolicy>().Where(x => x.Challenges.Count(y => y.Question.Id == questionId) > 0)
                        .Select(ChallengePolicy.FromDataModel)
                        .ToList();
            }
        }

        public EnrollmentStatus VerifyUserEnrollmentStatus(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scope = new DataScope())
            {
                var user = GetUserOrResetUser(userId);
                var policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                scope.Repository.Refresh(policy);

                var status = new EnrollmentStatus();
                if (user.GetTwoFactorConfigurations().Count(x => x.Disabled == false) > 0) status.TwoFactorStatus = true;
                if (user.Email != null) status.EmailStatus = true;

                var challengePolicy = policy.ChallengePolicy;
                if (challengePolicy != null)
                {
                    status.Enabled = !challengePolicy.Disabled;

                    var answerCount = GetResetDataForUser(user.Id).ExpectedAnswers.Count;
                    if (answerCount >= challengePolicy.MinToEnroll) status.QuestionStatus = true;

                    status.Enrolled = status.Enabled
                                      && (status.TwoFactorStatus || !challengePolicy.TwoFactorRequired)
                                      && (status.EmailStatus || !challengePolicy.EmailRequired)
                                      && (status.QuestionStatus);
                }

                return status;
            }
        }

        public bool VerifyUserCanEnrollSelfForChallengePolicy(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scope = new DataScope())
            {
                // Get the user.
                var user = GetUserOrResetUser(userId);

                // Get the specified user policy.
                var userPolicy = user.GetAppliedUserPolicy(IdentityConfiguration);
                scope.Repository.Refresh(userPolicy);

                // Get the challenge policy from the user policy.
                var challengePolicy = userPolicy.ChallengePolicy;

                // If the challenge policy doesn't exist, this user cannot enroll. Return false.
                if (challengePolicy == null)
                {
                    return false;
                }

                // If the challenge policy is disabled, don't allow it.
                if (challengePolicy.Disabled)
                {
                    return false;
                }

                // Check to see whether the policy has fewer questions than are necessary to enroll.
                if (challengePolicy.MinToEnroll > challengePolicy.Challenges.Count())
                {
                    // Not enough questions are available, so this user cannot enroll.
                    return false;
                }

                // Check to see whether the user has 2FA configured, if it's required, and if they have permission to enable it.
                if (challengePolicy.TwoFactorRequired && userPolicy.TwoFactorRequired)
                {
                    // Check to see whether the user has any real 2FA methods enabled.
                    if (user.GetTwoFactorConfigurations().All(x => x.Disabled))
                    {
                        // Still must set up 2FA and it's available to be set up, so this user cannot enroll.
                        return false;
                    }
                }

                // All the previous checks passed, so this is good.
                return true;
            }
        }

        public IList<IUser> GetEnrolledUsersForChallengePolicy(BelriZoDataContext dataContext, Guid policyId)
        {
            using (var scope = new DataScope())
            {
                // Get the object model for this policy.
                var policy = scope.Repository.Single<IChallengePolicy>(policyId);

                // Enumerate through all real users to check if they're enrolled and in this policy.
                var enrolledUsers = scope.Repository.List<IUser>()
                                    .Where(x => policy.UserPolicies.Any(y => y.Id == x.GetAppliedUserPolicy(IdentityConfiguration).Id))
                                    .Where(x => VerifyUserEnrollmentStatus(dataContext, x.Id).Enrolled)
                                    .ToList();

                // Add in reset users.
                enrolledUsers = enrolledUsers.Concat(scope.Repository.List<IResetUser>().Select(x => x.CopyToUser())
                                .Where(x => policy.UserPolicies.Any(y => y.Id == x.GetAppliedUserPolicy(IdentityConfiguration).Id))
                                .Where(x => VerifyUserEnrollmentStatus(dataContext, x.Id).Enrolled)).ToList();

                return enrolledUsers;
            }
        }

        public IList<IUser> GetUnenrolledUsersForChallengePolicy(BelriZoDataContext dataContext, Guid policyId)
        {
            using (var scope = new DataScope())
            {
                // Get the object model for this policy.
                var policy = scope.Repository.Single<IChallengePolicy>(policyId);

                // Enumerate through all real users to check if they're enrolled and in this policy.
                var unenrolledUsers = scope.Repository.List<IUser>()
                                    .Where(x => policy.UserPolicies.Any(y => y.Id == x.GetAppliedUserPolicy(IdentityConfiguration).Id))
                                    .Where(x => !VerifyUserEnrollmentStatus(dataContext, x.Id).Enrolled)
                                    .ToList();

                // Add in reset users.
                unenrolledUsers = unenrolledUsers.Concat(scope.Repository.List<IResetUser>().Select(x => x.CopyToUser())
                                .Where(x => policy.UserPolicies.Any(y => y.Id == x.GetAppliedUserPolicy(IdentityConfiguration).Id))
                                .Where(x => !VerifyUserEnrollmentStatus(dataContext, x.Id).Enrolled)).ToList();

                return unenrolledUsers;
            }
        }

        /// <summary>
        /// Set a user's password using the reset flow. By this point in the process the user will have successfully completed strong authentication processes, etc.
        /// </summary>
        public void ResetUserPassword(BelriZoDataContext dataContext, string username, string password)
        {
            using (var scope = new DataScope())
            {
                IUser user = scope.Repository.Linq<IUser>().SingleOrDefault(x => x.UserName == username && x.Directory == null);

                if (user == null)
                {
                    // Not a local user: the directory user or reset user named by name@alias
                    user = GetUserOrResetUser(username);
                    if (user == null)
                    {
                        throw new BLFaultException("User " + username + "does not exist. Cannot reset their password.");
                    }

                    if (!IsResetUser(user) && user.Directory != null)
                    {
                        if (IdentityConfiguration.AllowDirectoryUserPasswordChanges == false || user.Directory.AllowPasswordChanges == false)
                        {
                            throw new IdentityOperationException(BeltaTor.Localization.BeltaTor_Resources.UnableToSetPasswordDirectoryUser);
                        }
                    }

                    // Check that the password is okay.
                    var validation = new UserPasswordValidation();
                    var policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                    var validationResults = validation.Validate(user, policy, password);
                    if (validationResults.Any())
                    {
                        throw new IdentityValidationException(validationResults);
                    }

                    // Set the password to the user's mapped account.
                    SetDirectoryPassword(user, password);
                }
                else
                {
                    user.SetLocalPassword(password);
                    user.Info.ResetLockout();
                    user.Info.UpdateSecurityStamp();
                    scope.Repository.SaveAndFlush(user);
                }

                // Log and send email.
                _auditService.Success(dataContext, AuditEventBase.SelfServePasswordReset);

                _resetEmailService.Send(dataContext, user);
            }
        }
        protected virtual void SetDirectoryPassword(IUser user, string newPassword)
        {
            // Check to see whether using a directory server is allowed for this app.
            IdentityConfigurationExtensions.ThrowIfDirectorySupportCrippled(IdentityConfiguration);

            using (var directoryConnection = _dirConnectionFactory.CreateDirectoryConnection(user.Directory, IdentityConfiguration))
            {
                if (directoryConnection.Bind(null))
                {
                    directoryConnection.SetPassword(user, null, newPassword);
                }
                else
                {
                    throw new IdentityOperationException("Failed to bind to directory");
                }
            }
        }

        public bool VerifyUserToken(BelriZoDataContext dataContext, Guid userId, string token, string providerName, ITwoFactorProviderList tfl)
        {
            using (var scope = new DataScope())
            {
                var user = GetUserOrResetUser(userId);
                if (user == null)
                {
                    throw new BLFaultExceptionInvalidArgument("User with ID " + userId + " does not exist.");
                }

                var provider = tfl.Single(x => x.Name == providerName);
                var policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                scope.Repository.Refresh(policy);

                return provider.Verify(user, policy, token);
            }
        }

        public void UpdateResetProgressForUser(BelriZoDataContext dataContext, Guid userId, List<Guid> correctIds, int total)
        {
            using (var scope = new DataScope())
            {
                var user = GetResetDataForUser(userId);

                user.AnswersCorrect += correctIds.Count;
                user.QuestionsAnswered += total;

                scope.Repository.SaveAndFlush(user);

                foreach (var eachGuid in correctIds)
                {
                    var expectedAnswer = scope.Repository.Single<IExpectedAnswer>(eachGuid);
                    expectedAnswer.IsAnswered = true;
                    scope.Repository.Save(expectedAnswer);
                }

                scope.Repository.Flush();
            }
        }

        public void ResetResetProgressForUser(BelriZoDataContext dataContext, Guid userId)
        {
            using (var scope = new DataScope())
            {
                var user = GetResetDataForUser(userId);

                user.AnswersCorrect = 0;
                user.QuestionsAnswered = 0;

                scope.Repository.SaveAndFlush(user);

                foreach (var ex in user.ExpectedAnswers)
                {
                    ex.IsAnswered = false;
                    scope.Repository.Save(ex);
                }

                scope.Repository.Flush();
            }
        }

        public bool HandleWrongAnswers(BelriZoDataContext dataContext, Guid userId, IUserManager um)
        {
            var result = false;
            using(var scope = new DataScope())
            {
                var user = GetResetDataForUser(userId);
                var policy = ReadChallengePolicyForUser(dataContext, userId);
                user.ResetFailureCount++;
                var u = GetUserOrResetUser(userId);
                if (policy.MaxAttempts > 0 && user.ResetFailureCount >= policy.MaxAttempts )
                {
                    u.Info.LockoutFailureCount = u.GetAppliedUserPolicy(IdentityConfiguration).LockoutMaxFailures;
                    scope.Repository.SaveAndFlush(u);
                    user.ResetFailureCount = 0;
                    um.AccessFailed(u);
                    result = true;
                }
                var audObj = new AuditObjects(null, null, null, null, null, null, null, null, null, null, u, null, null, null, GetAppliedChallengePolicy(u.Id), null, null, null);
                _auditService.Denied(dataContext, AuditEventBase.SelfServePasswordReset, audObj);
                scope.Repository.SaveAndFlush(user);
            }
            return result;
        }

        public bool IsResetUser(IUser user)
        {
            using (var scope = new DataScope())
            {
                var u = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == user.Id);

                return u != null;
            }
        }

        public IResetUser GetResetUser(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                var u = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == id);
                if (u == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Reset user with id " + id + "does not exist.");
                }

                return u;
            }
        }

        public IList<IResetUser> GetResetUsers(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                var list = scope.Repository.Linq<IResetUser>().ToList();

                return list;
            }
        }

        public void UpdateResetUser(BelriZoDataContext dataContext, Guid id, string name, string email, string phone)
        {
            using (var scope = new DataScope())
            {
                var user = scope.Repository.Linq<IResetUser>().SingleOrDefault(x => x.Id == id);
                if (user == null)
                {
                    throw new BLFaultExceptionInvalidArgument("Reset user with id " + id + "does not exist.");
                }

                if (dataContext.ActiveUserId != user.Id && !dataContext.CurrentUser.HasPermission(new AdministerUsersPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("User " + dataContext.ActiveUserName + " does not have permission to modify " + user.UserName + "'s information.");
                }

                var defaultPolicy = UserOptions.GetInstance().DefaultResetPolicy;

                var modifyName = defaultPolicy.CanModifyDisplayName;
                var modifyEmail = defaultPolicy.CanModifyEmailAddress;
                var modifyPhone = defaultPolicy.CanModifyPhone;

                var aud = new AuditData();

                if (modifyName)
                {
                    aud.AddIfNeeded(user.DisplayName ?? "", name, "oldFullName", "newFullName");
                }
                if (modifyEmail)
                {
                    aud.AddIfNeeded(user.Email ?? "", email, "oldEmail", "newEmail");
                }
                if (modifyPhone)
                {
                    aud.AddIfNeeded(user.Phone ?? "", phone, "oldPhone", "newPhone");
                }

                if (modifyName)
                {
                    user.DisplayName = name;
                }
                if (modifyEmail)
                {
                    user.Email = email;
                }
                if (modifyPhone)
                {
                    user.Phone = phone;
                }

                scope.Repository.SaveAndFlush(user);
                if (aud.Count > 0)
                {
                    _auditService.Success(dataContext, AuditEventBase.UserUpdated,
                                          new AuditObjects(null, null, aud, null, null, null, null, null, null, null, user.CopyToUser(), null, null, null, null, null, null, null));
                }
            }
        }

        public string SetPasswordForResetUser(BelriZoDataContext dataContext, Guid id, string newPassword)
        {
            string userName;
            using (var scope = new DataScope())
            {
                var activeUser = dataContext.CurrentUser;

                if (activeUser.Id != id && !activeUser.HasPermission(new AdministerUsersPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to set the password for reset users.");
                }

                var resetUser = scope.Repository.Single<IResetUser>(id);
                var directory = resetUser.Directory;
                var user = new Data.User { Id = id, UserName = resetUser.UserName, Info = new UserInfo
                {
                    UniqueDirectoryId = resetUser.Info.UniqueDirectoryId
                }};

                var validation = new UserPasswordValidation();
                var policy = user.GetAppliedUserPolicy(IdentityConfiguration);
                var validationResults = validation.Validate(user, policy, newPassword);
                if (validationResults.Any())
                {
                    throw new IdentityValidationException(validationResults);
                }

                using (var connection = _dirConnectionFactory.CreateDirectoryConnection(directory, IdentityConfiguration))
                {
                    if (connection.Bind(null))
                    {
                        connection.SetPassword(user, null, newPassword);
                    }
                }

                _auditService.Success(dataContext, AuditEventBase.UserPasswordChanged,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, resetUser.CopyToUser(), null, null, null, null, null, null, null));

                userName = resetUser.DirectoryQualifiedName();
            }

            return userName;
        }

        public void DeleteResetUser(BelriZoDataContext dataContext, Guid id)
        {
            using (var scope = new DataScope())
            {
                var activeUser = dataContext.CurrentUser;

                if (!activeUser.HasPermission(new AdministerUsersPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + activeUser.UserName + "\" does not have permission to delete reset users.");
                }

                var user = scope.Repository.Single<IResetUser>(id);

                scope.Repository.DeleteAndFlush(user);

                _auditService.Success(dataContext, AuditEventBase.UserDeleted,
                                      new AuditObjects(null, null, null, null, null, null, null, null, null, null, user.CopyToUser(), null, null, null, null, null, null, null));
            }
        }

        public IEnumerable<TwoFactorProviderStatus> GetTwoFactorProvidersForResetUser(BelriZoDataContext dataContext, Guid id, ITwoFactorProviderList tfl)
        {
            using (new DataScope())
            {
                var user = GetUserOrResetUser(id); // works for resets too
                return tfl.GetProvidersFor(user, user.GetAppliedUserPolicy(IdentityConfiguration));
            }
        }


        class UserPasswordValidation : PasswordValidation<IUser, IUserPolicy>
        {
            public UserPasswordValidation()
                : base(new PasswordValidation())
            {

            }

            public IEnumerable<IdentityValidationMessage> Validate(IUser user, IUserPolicy policy, string passwordToValidate)
            {
                return base.Validate(user, policy, passwordToValidate);
            }
        }
        #endregion


        #endregion
    }
}
