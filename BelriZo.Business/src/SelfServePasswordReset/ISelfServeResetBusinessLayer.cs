using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.TwoFactor;
using BelriZo.Business.Data;

namespace BelriZo.Business.SelfServePasswordReset {
    /// <summary>
    /// Contract for self-serve password reset: questions, answers, challenge policies, enrollment,
    /// reset accounts and second-factor checks. Most members take the caller's BelriZoDataContext,
    /// so the caller decides when changes are saved, except where a member's summary says it saves
    /// itself. Ids passed in are expected to exist. The two overloads that take only a user id or
    /// username take no context.
    /// </summary>
    public interface ISelfServeResetBusinessLayer {

        /// <summary>
        /// The user (or reset user) whose e-mail address this is, case and surrounding spaces ignored.
        /// </summary>
        T FindByEmail<T>(MelveTec.DataRepository repo, string email) where T : IFindableUser;

        /// <summary>
        /// Loads in all the questions that the given user must answer to reset their password.
        /// </summary>
        /// <param name="userId">The user for which to retrieve questions</param>
        /// <returns>An IResetData object containing the questions, response given status, number of errors, and number allowed.</returns>
        IResetData GetResetDataForUser(Guid userId);


        #region Questions

        /// <summary>
        /// Creates the supplied question in the database, assigning it a database-generated id.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="question"></param>
        /// <returns>The new question's generated id</returns>
        Guid CreateQuestion(BelriZoDataContext dataContext, Question question);

        /// <summary>
        /// Gets a question by title, most useful for testing purposes.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        Question ReadQuestion(BelriZoDataContext dataContext, string title);

        /// <summary>
        /// Gets a question by the id.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Question ReadQuestion(BelriZoDataContext dataContext, Guid id);

        /// <summary>
        /// Gets the question according to it's position to the given user's challenge policy. This is used by the web for displaying questions by index.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <param name="index">Indices are zero-based</param>
        /// <returns></returns>
        Question ReadQuestion(BelriZoDataContext dataContext, Guid userId, int index);

        /// <summary>
        /// Retrieves the questions with the supplied ids, or all of them if no ids are supplied.
        /// May 6, 2011 ... if they don't request any in particular they are given an empty array (not null).
        /// So the zero case should now return an empty list instead of a full one.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        IList<Question> ReadQuestions(BelriZoDataContext dataContext, IList<Guid> ids = null);

        /// <summary>
        /// Updates the given question in the database.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="question"></param>
        void UpdateQuestion(BelriZoDataContext dataContext, Question question);

        /// <summary>
        /// Delete the question with the given id from the database.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        void DeleteQuestion(BelriZoDataContext dataContext, Guid id);


        /// <summary>
        /// This function resets a user's unnecessary questions, for instances where the question policy has changed.
        /// It should be called every time a question policy is modified to save time when the user signs into the
        /// system.
        /// 
        /// Works a lot like SetAllQuestionsForChallengePolicy/SetAllQuestionsForUserPolicy, but clears all answers and
        /// progress on the user's account, so they have to answer the password reset questions again.
        /// 
        /// Also removes unnecessary user questions.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        void RemoveUnnecessaryQuestionsFromUser(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Iterates through all users in a challenge policy, and removed unnecessary questions associated with those
        /// users and clears their answers. This is meant for challenge policy changes, so the user must re-answer their
        /// security questions.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policyId"></param>
        void RemoveUnnecessaryUserQuestionsInChallengePolicy(BelriZoDataContext dataContext, Guid policyId);
        #endregion


        #region Answers
        /// <summary>
        /// Retrieves the answers given by the user for the supplied questions, or for all questions if a set is not given.
        /// This does not CALCULATE which questions are enabled for a user, it simply retrieves data from the database.
        /// 
        /// (Might have to apply whitespace changes from answers but that's in the web layer)
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <param name="questionIds"></param>
        /// <returns></returns>
        IList<Answer> GetAnswersForUser(BelriZoDataContext dataContext, Guid userId, IList<Guid> questionIds = null);

        /// <summary>
        /// Creates or updates an answer for the given user and question based on the supplied answer object.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="answer"></param>
        void SetAnswer(BelriZoDataContext dataContext, Answer answer);

        /// <summary>
        /// This function resets all answers associated with a user account. This is to be used when the user still
        /// has the same active challenge policy, but only some unnecessary questions were removed. This saves the user
        /// and admin time, since they won't have to re-supply answers.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        void ResetAnswersForUser(BelriZoDataContext dataContext, Guid userId);
        #endregion


        #region Challenge Policies
        /// <summary>
        /// Creates the supplied challenge policy in the database, right now only its name is supplied;
        /// the question setting will be updated by another BL call.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policy"></param>
        /// <returns>The generated Id for the policy</returns>
        Guid CreateChallengePolicy(BelriZoDataContext dataContext, ChallengePolicy policy);

        /// <summary>
        /// Read the challenge policies with the supplied ids, or all of them if no ids are supplied.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        IList<ChallengePolicy> ReadChallengePolicies(BelriZoDataContext dataContext, IList<Guid> ids = null);

        /// <summary>
        /// Update the challenge policy in the database, right now only the name and active flag are updateable.
        /// Changing the number of questions a user must answer is done by another BL call.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policy"></param>
        void UpdateChallengePolicy(BelriZoDataContext dataContext, ChallengePolicy policy);

        /// <summary>
        /// Delete the challenge policy from the database.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        void DeleteChallengePolicy(BelriZoDataContext dataContext, Guid id);
        #endregion

        #region ChallengePolicyQuestionAssociations
        /// <summary>
        /// Get the questions associated with the supplied challenge policy.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IList<Question> ReadQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid id);

        /// <summary>
        /// This function sets the given challenge policy to the given questions, removing all previous questions from it. 
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <param name="questionIds"></param>
        void SetAllQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid id, IList<Guid> questionIds);

        /// <summary>
        /// Modifies the belrizo UserPolicy to associate with a given challenge policy ID.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="challengePolicyId"></param>
        /// <param name="userPolicyId"></param>
        void AssignChallengePolicyToUserPolicy(BelriZoDataContext dataContext, Guid challengePolicyId, Guid userPolicyId);

        /// <summary>
        /// Reassigns all user policies with a matching ChallengePolicyID to NULL.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="challengePolicyId"></param>
        /// <param name="userPolicyNames"></param>
        void ReassignUserPoliciesForChallengePolicy(BelriZoDataContext dataContext, Guid challengePolicyId, IList<string> userPolicyNames);

        /// <summary>
        /// Fetch the default challenge policy; returns null if this is not enabled.
        /// </summary>
        ChallengePolicy GetDefaultChallengePolicy(BelriZoDataContext dataContext);

        /// <summary>
        /// Fetch the challenge policy associated with this user. This has to query the user's user policy, then
        /// query the user policy's challenge policy. If the userPolicy matches some UserPolicyToPolicyID association,
        /// that policy will be returned.
        /// 
        /// If there is no challenge policy directly associated with a user policy, the default challenge policy
        /// will be returned.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        ChallengePolicy ReadChallengePolicyForUser(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Read the questions that are NOT used by the supplied challenge policy.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policyId"></param>
        /// <returns></returns>
        List<Question> ReadAvailableQuestionsForChallengePolicy(BelriZoDataContext dataContext, Guid policyId);

        /// <summary>
        /// Read the challenge policies that are using the supplied question.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="questionId"></param>
        /// <returns></returns>
        IList<ChallengePolicy> GetChallengePoliciesForQuestion(BelriZoDataContext dataContext, Guid questionId);

        /// <summary>
        /// Provides the information about which user policies are or are not using the supplied challenge policy.
        /// Will not return disabled user policies.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policyId"></param>
        /// <returns></returns>
        Dictionary<string, bool> ReadUserPolicySettingsForChallengePolicy(BelriZoDataContext dataContext, Guid policyId);
        #endregion

        #region User Enrollment
        /// <summary>
        /// Determines whether the user is enrolled in self-serve password reset or not and returns enumerated constant representing status.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        EnrollmentStatus VerifyUserEnrollmentStatus(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Determine whether the given user is eligible to enroll for self-serve password reset by querying the user's permissions.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        /// <returns>true, if a user is eligible to enroll for password reset</returns>
        bool VerifyUserCanEnrollSelfForChallengePolicy(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// This function gets a list of users who are currently enrolled for the given challenge policy.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policyId"></param>
        /// <returns></returns>
        IList<IUser> GetEnrolledUsersForChallengePolicy(BelriZoDataContext dataContext, Guid policyId);

        /// <summary>
        /// This function gets a list of users who are currently NOT enrolled for the given challenge policy.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="policyId"></param>
        /// <returns></returns>
        IList<IUser> GetUnenrolledUsersForChallengePolicy(BelriZoDataContext dataContext, Guid policyId);
        #endregion


        #region PasswordReset
        /// <summary>
        /// This function resets the given user's password, with the new password supplied.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        void ResetUserPassword(BelriZoDataContext dataContext, string username, string password);

        /// <summary>
        /// Checks a second-factor token for the user against the named provider in the supplied
        /// provider list. It returns a bool rather than throwing, so callers must check the result
        /// before they let the reset go ahead. The method carries no summary, so the outcome for an
        /// unknown provider name is not fixed by this contract.
        /// </summary>
        bool VerifyUserToken(BelriZoDataContext dataContext, Guid userId, string token, string provider, ITwoFactorProviderList tfl);

        /// <summary>
        /// This function handles actions necessary when a user wrongfully answers their password reset questions. Currently, it will
        /// increment the wrong answers in the database, and lock the user's account if the max wrong answers is reached.
        /// 
        /// Having this function handle the data context saving is somewhat of a lazy way to do it, but it prevents unnecessary code from
        /// being written.
        /// </summary>
        /// <returns>Returns true if user is going to be locked out</returns>
        bool HandleWrongAnswers(BelriZoDataContext dataContext, Guid userId, BeltaTor.IUserManager um);
        #endregion


        /// <summary>
        /// Record the progress a user has made towards resetting their password.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId">The user whose progress to record</param>
        /// <param name="correctIds">Questions answered correctly</param>
        /// <param name="total"></param>
        void UpdateResetProgressForUser(BelriZoDataContext dataContext, Guid userId, List<Guid> correctIds, int total);

        /// <summary>
        /// Set the user's wrong answer tally to 0
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userId"></param>
        void ResetResetProgressForUser(BelriZoDataContext dataContext, Guid userId);

        /// <summary>
        /// Determines whether the given user is authenticated as the domain LDAP-based account (true) or the BelriZo DB account (false).
        /// This is done by extracting the values from the user and checking them against the configured values.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        bool IsResetUser(IUser user);

        /// <summary>
        /// Gets the current IUser, and converts it to an IResetUser if it is the current resetAccount. This is useful for
        /// cases where a function/webpage only cares about the aggregate of the properties.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>The user and their IResetUser if it exists, but not both</returns>
        UserAndReset GetUserOrResetUserAndReset(Guid userId);

        /// <summary>
        /// Gets the current IUser, and converts it to an IResetUser if it is the current resetAccount. This is useful for
        /// cases where a function/webpage only cares about the aggregate of the properties.
        /// </summary>
        /// <param name="username"></param>
        /// <returns>The user and their IResetUser if it exists, but not both</returns>
        UserAndReset GetUserOrResetUserAndReset(string username);

        /// <summary>
        /// Gets the current IUser, and converts it to an IResetUser if it is the current resetAccount. This is useful for
        /// cases where a function/webpage only cares about the aggregate of the properties.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        IUser GetUserOrResetUser(Guid userId);

        /// <summary>
        /// Gets the current IUser, and converts it to an IResetUser if it is the current resetAccount. This is useful for
        /// cases where a function/webpage only cares about the aggregate of the properties.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        IUser GetUserOrResetUser(string username);

        #region Reset Acount Management
        /// <summary>
        /// This function when given a valid id will retrieve the corresponding ResetUser object.
        /// </summary>
        /// <param name="dataContext">The apporpriate data context</param>
        /// <param name="id">The Reset User's id</param>
        /// <returns></returns>
        IResetUser GetResetUser(BelriZoDataContext dataContext, Guid id);

        /// <summary>
        /// Get all the reset users as a list.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        IList<IResetUser> GetResetUsers(BelriZoDataContext dataContext);

        /// <summary>
        /// This changes the password of the given ResetUser, and returns an error message or a
        /// null reference in the case of a successful operation.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        string SetPasswordForResetUser(BelriZoDataContext dataContext, Guid id, string newPassword);

        /// <summary>
        /// This function will properly update an instance of a ResetUser, as well as the underlying structure that references the UserObject
        /// associated with the IResetUser.
        /// 
        /// Email is used as the "username" for resetuser logins
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="email"></param>
        /// <param name="phone"></param>
        void UpdateResetUser(BelriZoDataContext dataContext, Guid id, string name, string email, string phone);

        /// <summary>
        /// This function will delete the reset user and the associated IUser objects and their BelriZoUsers.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="id"></param>
        void DeleteResetUser(BelriZoDataContext dataContext, Guid id);
        #endregion



        /// <summary>
        /// Reports second-factor provider status for a reset account, built from the supplied
        /// provider list. The list is passed in rather than held by the business layer. The result
        /// is lazy IEnumerable, so it should be enumerated while the data context is still alive.
        /// </summary>
        IEnumerable<TwoFactorProviderStatus> GetTwoFactorProvidersForResetUser(BelriZoDataContext dataContext, Guid id, ITwoFactorProviderList tfl);
    }
}
