using BelriZo.Business;
using BelriZo.Business.SessionRecording;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.IO;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// Every action requires this permission; the grid controller that lists these sessions is
    /// gated by the same value, so change both together.
    /// </summary>
    [Permission("C57E32FB-E607-4F4E-A697-56A2486105C6")]
    public class RecordedSessionController : BelriZoControllerBase
    {
        private SessionRecordingBusinessLayer _srbl;

        public RecordedSessionController()
        {
            _srbl = new SessionRecordingBusinessLayer();
        }

        public ActionResult Index()
        {
            // Recordings are shown as living under a fixed "SessionRecording" subfolder of the
            // business layer's data folder.
            ViewBag.RecordingFolder = Path.Combine(_srbl.DataFolder, "SessionRecording");
            return View();
        }

        /// <summary>
        /// Return details about a supplied session ID.
        /// </summary>
        /// <param name="sessionId">The ID to get details on.</param>
        /// <returns>A <see cref="PartialViewResult"/> with the details.</returns>
        public PartialViewResult Details(Guid sessionId)
        {
            var context = CurrentDataContext;
            RecordedSessionDetails details = _srbl.GetRecordedSessionDetails(context, sessionId);
            VMRecordedSessionDetails vm = new VMRecordedSessionDetails(details);
            return PartialView("_SessionDetails", vm);
        }

        /// <summary>
        /// Start a playback of a recorded session.
        /// </summary>
        /// <param name="sessionId">The ID of the session to play back.</param>
        /// <returns>A <see cref="PartialViewResult"/> containing a playback <see cref="VMSshPlaybackInstructions"/> instance.</returns>
        public PartialViewResult Playback(Guid sessionId)
        {
            var context = CurrentDataContext;
            IRecordedSessionPlayback playback = _srbl.PlayBackSession(context, sessionId);
            // Only SSH recordings produce a playback view model; any other playback type gets an
            // empty partial view rather than an error.
            if (playback is SshRecordedSessionPlayback)
            {
                VMSshPlaybackInstructions vm = new VMSshPlaybackInstructions(playback as SshRecordedSessionPlayback);
                return PartialView("_Playback", vm);
            }
            return new PartialViewResult();
        }
    }
}
