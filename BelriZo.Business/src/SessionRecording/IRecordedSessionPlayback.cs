/*
 * Identifies a recorded session being played back by its id and proxy session type.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.SessionRecording
{
	public interface IRecordedSessionPlayback
	{
		Guid Id { get; }
		ProxySessionType SessionType { get; }
	}
}
