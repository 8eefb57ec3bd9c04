-- The site's database: the tables and functions that webcommon's queries name (PostgreSQL; flags are boolean).

-- What T-SQL has and the queries use unchanged: isnull(a, b), and a flag compared with 1 or 0.
create function isnull(anycompatible, anycompatible) returns anycompatible language sql immutable as 'select coalesce($1, $2)';
create function bool_eq_int(boolean, integer) returns boolean language sql immutable as 'select $1 = ($2 <> 0)';
create function bool_ne_int(boolean, integer) returns boolean language sql immutable as 'select $1 <> ($2 <> 0)';
create operator = (leftarg = boolean, rightarg = integer, function = bool_eq_int);
create operator <> (leftarg = boolean, rightarg = integer, function = bool_ne_int);

create table web_report_header (
    wrh_id bigint primary key,
    wrh_name varchar(200) not null,
    wrh_script varchar(200) not null,
    wrh_script_argument varchar(1000) not null default '',
    wrh_datarow_primary_field_name varchar(100),
    wrh_header_cell_setting varchar(1000),
    wrh_sub_title varchar(4000),
    wrh_browser_tab_title varchar(4000),
    wrh_active boolean not null default true
);

create table web_report_detail (
    wrd_id bigint primary key,
    wrd_wrh_id bigint not null references web_report_header,
    wrd_caption varchar(200) not null default '',
    wrd_display_order integer not null default 0,
    wrd_field_name varchar(100) not null,
    wrd_field_datatype varchar(20) not null default 'string',
    wrd_currency_symbol boolean not null default false,
    wrd_use_roundoff boolean not null default false,
    wrd_roundoff_decimal integer not null default 0,
    wrd_group_total boolean not null default false,
    wrd_report_total boolean not null default false,
    wrd_total_sql_script varchar(4000) not null default '',
    wrd_total_caption varchar(200) not null default '',
    wrd_hide_empty_zero boolean not null default false,
    wrd_is_custom_column boolean not null default false,
    wrd_custom_column_process_type varchar(20) not null default '',
    wrd_user_access_denied boolean not null default false,
    wrd_sort_order integer not null default 0,
    wrd_visible boolean not null default true,
    wrd_column_width integer not null default 0
);

create table web_link_report (
    wlr_id bigint primary key,
    wlr_wrh_id bigint not null,
    wlr_wrd_id bigint not null,
    wlr_redirect_file_name varchar(200) not null default '',
    wlr_argument_name varchar(100) not null default '',
    wlr_argument_value varchar(200) not null default '',
    wlr_sql_script varchar(4000) not null default ''
);

create table web_report_filter (
    wrf_id bigint primary key,
    wrf_wrh_id bigint not null,
    wrf_row integer not null default 0,
    wrf_caption varchar(200) not null default '',
    wrf_type varchar(50) not null default '',
    wrf_control_width integer not null default 0,
    wrf_suffics_space_count integer not null default 0,
    wrf_script varchar(4000) not null default '',
    wrf_display_field_name varchar(100) not null default '',
    wrf_value_field_name varchar(100) not null default '',
    wrf_local_variable_name varchar(100) not null default ''
);

create table web_report_open_from_menu (
    wrofm_id bigint primary key,
    wrofm_wrh_id bigint not null,
    wrofm_redirect_file_name varchar(200) not null default '',
    wrofm_argument_name varchar(100) not null default '',
    wrofm_argument_value varchar(200) not null default '',
    wrofm_sql_script varchar(4000) not null default '',
    wrofm_filter_variable varchar(200) not null default ''
);

create table web_screen_caption (
    wsc_id integer primary key,
    wsc_caption varchar(200) not null
);

create table web_report_menus (
    wrm_id bigint primary key,
    wrm_name varchar(200) not null,
    wrm_isdivider boolean not null default false,
    wrm_parent_id bigint not null default 0,
    wrm_screen_id integer not null default 0,
    wrm_redirect_file_name varchar(200) not null default '',
    wrm_order integer not null default 0,
    wrm_visible boolean not null default true,
    wrm_isdashboard boolean not null default false,
    wrm_isdashboard_caption varchar(200) not null default '',
    wrm_is_super_admin_only boolean not null default false
);

create table web_report_user_menu (
    wrum_user_id bigint not null,
    wrum_menu_id bigint not null references web_report_menus,
    primary key (wrum_user_id, wrum_menu_id)
);

create table web_report_column_group (
    wrcg_wrh_id bigint primary key,
    wrcg_fields_name varchar(1000) not null,
    wrcg_visible_fields_name varchar(1000) not null,
    wrcg_visible_column_caption varchar(200) not null default '',
    wrcg_group_total_in_group_row boolean not null default false,
    wrcg_visible boolean not null default true
);

create table web_page_argument_variable_list (
    wpavl_id integer primary key,
    wpavl_code_variable_name varchar(100) not null,
    wpavl_url_argument_name varchar(100) not null,
    wpavl_data_type varchar(20) not null default 'string'
);

create table web_column_group_header (
    wcgh_id bigint primary key,
    wcgh_wrh_id bigint not null,
    wcgh_order integer not null default 0,
    wcgh_column_span_count integer not null default 1,
    wcgh_caption varchar(200) not null default ''
);

create table web_report_custom_column (
    wrcc_id bigint primary key,
    wrcc_wrh_id bigint not null,
    wrcc_wrd_cc_id bigint not null,
    wrcc_arithmetic_symbol varchar(5) not null default '',
    wrcc_wrd_id bigint not null
);

-- field ids are 0 or NULL where a statement names no field
create table web_report_column_statement (
    wrcs_id bigint primary key,
    wrcs_wrh_id bigint not null,
    wrcs_wrd_id bigint not null,
    wrcs_statement varchar(20) not null,
    wrcs_statement_wrd_id bigint default 0,
    wrcs_conditional_symbol varchar(5) not null default '',
    wrcs_conditional_wrd_id bigint default 0,
    wrcs_conditional_value varchar(200) not null default '',
    wrcs_result_wrd_id bigint default 0,
    wrcs_result_value varchar(200) not null default '',
    wrcs_result_font_style varchar(10) not null default '',
    wrcs_result_fore_color varchar(20) not null default '',
    wrcs_result_back_color varchar(20) not null default '',
    wrcs_result_blink boolean not null default false,
    wrcs_result_tooltip varchar(200) not null default ''
);

create table company_master (
    cmp_id bigint primary key,
    cmp_name varchar(200) not null
);

-- grid row styles (wgps_type: the row type, wgps_child_id: the column, 0 for all); wgps_wrh_id 0 holds the defaults
create table web_grid_properties_setting (
    wgps_id bigint primary key,
    wgps_wrh_id bigint not null default 0,
    wgps_type varchar(10) not null,
    wgps_child_id bigint not null default 0,
    wgps_font_name varchar(100) not null default '',
    wgps_font_bold boolean not null default false,
    wgps_font_italic boolean not null default false,
    wgps_font_size varchar(10) not null default '',
    wgps_fore_color varchar(20) not null default '',
    wgps_back_color varchar(20) not null default ''
);

create schema dbo;

-- the named date ranges: D the day, W the week and M the month, each from its first day to today
create function dbo.ufn_datetype_DMW() returns table (shortname varchar, fromdate date, todate date) language sql stable as $$
    select 'D', current_date, current_date
    union all select 'W', date_trunc('week', current_date)::date, current_date
    union all select 'M', date_trunc('month', current_date)::date, current_date
$$;

-- the report's grid properties, or the defaults where the report has none
create function dbo.ufn_webrpt_grid_properties(reportid bigint) returns setof web_grid_properties_setting language sql stable as $$
    select * from web_grid_properties_setting
    where wgps_wrh_id = case when exists (select 1 from web_grid_properties_setting where wgps_wrh_id = reportid) then reportid else 0 end
$$;
