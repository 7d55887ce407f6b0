/*
 * Called with the score change when the reward screen (GameMain.打开奖励界面) is closed.
 */
public delegate void 奖励回调(int 分数);
